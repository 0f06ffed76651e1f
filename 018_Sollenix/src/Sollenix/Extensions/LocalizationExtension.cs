/*
 * Resolves a resource key to a localized value, optionally passed through a composite format
 * string, and keeps weak references to the elements it was applied to so that UpdateTarget can
 * later push a fresh value into them. ProvideValue records the target property in setter and
 * registers the instance with LocalizationManager. UpdateTarget does nothing until ProvideValue
 * has recorded a setter. Inside a template or style, the extension returns itself, so it is
 * evaluated again for each instance and those instances are collected in dependents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using Sollenix.Commons;

namespace Sollenix.Extensions
{
	[ContentProperty("Key")]
	[MarkupExtensionReturnType(typeof(object))]
	public class LocalizationExtension : MarkupExtension
	{
		#region Fields

		private object setter;

		/// <summary>
		/// Held weakly, so registering with LocalizationManager does not keep the element alive.
		/// </summary>
		private WeakReference attachedTo;

		/// <summary>
		/// Non-null only after a shared target was seen; later instances are added here instead of
		/// replacing attachedTo.
		/// </summary>
		private List<WeakReference> dependents;

		private string key;
		private string format;

		#endregion

		public string Key
		{
			get { return this.key; }
			set { this.key = value; }
		}

		public string Format
		{
			get { return this.format; }
			set { this.format = value; }
		}

		internal bool IsSetterAssigned
		{
			// True while at least one tracked target has not been collected.
			get { return (this.dependents == null) ? IsAlive(this.attachedTo) : this.dependents.Any(IsAlive); }
		}

		#region .ctor

		public LocalizationExtension()
		{
		}

		public LocalizationExtension(string key)
		{
			Key = key;
		}

		#endregion
		
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			var target = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;

			if (target == null)
				return FormatWithCurrentCulture(Key, Format);

			if (target.TargetProperty is DependencyProperty)
			{
				this.setter = target.TargetProperty;

				if (!(target.TargetObject is DependencyObject))
				{
					// shared property (template or style): the value is provided again for each instance
					this.dependents = new List<WeakReference>();
					// Registration happens once here; later per-instance calls only append to
					// dependents and do not register again.
					LocalizationManager.AddExtension(this);
					return this;
				}

				var weakReference = new WeakReference(target.TargetObject);
				if (this.dependents == null)
				{
					this.attachedTo = weakReference;
					LocalizationManager.AddExtension(this);
				}
				else
				{
					this.dependents.Add(weakReference);
				}
			}
			else if (target.TargetProperty is PropertyInfo)
			{
				this.setter = target.TargetProperty;
				this.attachedTo = new WeakReference(target.TargetObject);
				LocalizationManager.AddExtension(this);
			}

			// Targets that are neither a DependencyProperty nor a PropertyInfo get the value
			// without being registered.
			return FormatWithCurrentCulture(Key, Format);
		}
		
		private static object FormatWithCurrentCulture(string key, string format)
		{
			if (string.IsNullOrEmpty(key))
				return string.Empty;

			// The cast throws unless ResourceManager is a SingleFolderResourceManager or null.
			var resourceManager = (SingleFolderResourceManager)LocalizationManager.ResourceManager;

			// A missing manager or missing key both give an empty string, so format "Title: {0}"
			// yields "Title: ".
			object e = (resourceManager == null) ? null : resourceManager.GetObject(key);
			if (e == null)
				e = string.Empty;

			return string.IsNullOrEmpty(format) ? e : string.Format(format, e);
		}

		private static bool IsAlive(WeakReference reference)
		{
			return reference.IsAlive;
		}
		
		internal void UpdateTarget()
		{
			var property = this.setter;
			if (property == null)
				return;

			if (property is DependencyProperty)
			{
				// A single attached target takes precedence over dependents; a collected target is
				// silently skipped.
				if (this.attachedTo != null)
				{
					var o = this.attachedTo.Target as DependencyObject;
					if (o != null)
						o.SetValue((DependencyProperty)property, FormatWithCurrentCulture(Key, Format));
					return;
				}

				if (this.dependents != null)
				{
					foreach (WeakReference d1 in this.dependents)
					{
						var d = d1.Target as DependencyObject;

						if (d == null)
							continue;

						d.SetValue((DependencyProperty)property, FormatWithCurrentCulture(Key, Format));
					}
				}

				return;
			}

			if (property is PropertyInfo)
			{
				// attachedTo is always set together with a PropertyInfo setter in ProvideValue.
				var setterValue = this.attachedTo.Target;
				if (setterValue == null)
					return;
				((PropertyInfo)property).SetValue(setterValue, FormatWithCurrentCulture(Key, Format), null);
			}
		}
	}
}
