namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// Class for enable or disable creating log file.
    /// </summary>
    public class TaskLogSettings
    {
        /// <summary>
        /// if create file in task manager when switches task. default value is ture.
        /// </summary>
        public static bool IfCreateLogFile = true;
    }
}
