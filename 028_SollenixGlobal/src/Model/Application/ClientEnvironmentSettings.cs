/*
 * Records three application data folder paths: roaming per user, local per user and shared by all
 * users. It stores them in an object that a DataContractSerializer can carry.
 */
using System;
using System.Runtime.Serialization;

namespace Sollenix.Global.Model.Application
{
	/// <summary>
	/// DataMember lets the serializer read and write these properties even though their setters are
	/// private.
	/// </summary>
	[DataContract]
	public class ClientEnvironmentSettings
	{
		[DataMember]
		public string ApplicationDataFolderPath 
		{ 
			get; 
			private set; 
		}

		[DataMember]
		public string CommonApplicationDataFolderPath 
		{ 
			get; 
			private set; 
		}

		[DataMember]
		public string LocalApplicationDataFolderPath 
		{ 
			get; 
			private set; 
		}

		/// <summary>
		/// Each call builds a new instance from the folders at that moment. GetFolderPath gives an
		/// empty string for a folder that does not exist.
		/// </summary>
		public static ClientEnvironmentSettings GetClientEnvironment()
		{
			ClientEnvironmentSettings clientEnvironmentSetting;
			
			ClientEnvironmentSettings clientEnvironmentSetting1 = new ClientEnvironmentSettings();
			clientEnvironmentSetting1.CommonApplicationDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			clientEnvironmentSetting1.LocalApplicationDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			clientEnvironmentSetting1.ApplicationDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			clientEnvironmentSetting = clientEnvironmentSetting1;
			return clientEnvironmentSetting;
		}
	}
}
