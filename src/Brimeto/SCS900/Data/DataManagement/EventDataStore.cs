/*
 * Declares a server-backed store and a factory that builds one from an organization, a server id
 * and a data root path. The store logs in with a user name, password, organization and server URL,
 * then uploads location and configuration updates, each upload taking a cancel event and returning
 * a bool. Login and offline state are readable, and LastError holds the latest error text.
 */
using Brimeto.Notelib;

namespace Brimeto.SCS900.Data.DataManagement
{
    public interface IEventDataStore
    {
        string Organization { get; set; }
        string ServerId { get; set; }
        bool IsLoggedIn { get; }
        bool IsLoggedIntoServer { get; }
        bool IsInOfflineMode { get; }
        NLSmartString LastError { get; }
        void LoginToServer(string userName, string password, string organization, string serverURL, NLManualResetEvent cancelEvent);
        void Logout();
        bool UploadLocation(NLManualResetEvent cancelEvent, EventLocationUpdate updateInfo);
        bool UploadConfiguration(NLManualResetEvent cancelEvent, EventConfigurationUpdate updateInfo);
    }

    public interface IEventDataStoreFactory
    {
        IEventDataStore CreateEventDataStore(string organization, string serverId, string orgDataRootPath);
    }
}
