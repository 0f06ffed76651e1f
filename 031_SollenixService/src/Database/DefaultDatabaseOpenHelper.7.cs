using Sollenix.Commons.Orm;

#nullable enable

namespace Sollenix.Service.Database;

/// <summary>
/// Default database  open helper class
/// </summary>
public class DefaultDatabaseOpenHelper : SQLiteOpenHelper
{
    #region  Public's constructor

    /// <summary>
    /// The constructor of the DefaultDatabaseOpenHelper class
    /// </summary>
    public DefaultDatabaseOpenHelper(string databasePath) : base(databasePath)
    {
        #region Locals
        #endregion
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// The OnCreate method from SQLiteOpenHelper class
    /// </summary>
    protected override void OnCreate()
    {
        #region Locals
        #endregion
    }

    /// <summary>
    /// The OnUpgrade method from SQLiteOpenHelper class
    /// </summary>
    protected override void OnUpgrade(int oldVersion, int newVersion)
    {
        #region Locals
        #endregion
    }

    #endregion
}
