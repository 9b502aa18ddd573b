using Brimeto.SCS900.UI;

// To singleton the log dictionary,believes that locker function
// very slow even it run in single thread,in order to avoid any possible
// problem,we decided to have a singleton
internal class TaskLogRegistry {
    private System.Collections.Generic.Dictionary<string, TaskLogRegistry.WriterHandle> logs;
    private static volatile TaskLogRegistry instance = null;
    private static object syncRoot = new object();
    private TaskLogRegistry() {
        this.logs = new System.Collections.Generic.Dictionary<string, TaskLogRegistry.WriterHandle>();
    }
    public static TaskLogRegistry Instance {
        get {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        instance = new TaskLogRegistry();
                    }
                }
            }
            return instance;
        }
    }

    #region atomic implementation

    /// <summary>
    /// 使用到日志文件的时候创建。
    /// </summary>
    /// <param name="aTaskFilePath">任务文件路径。</param>
    /// <returns>成功返回日志对象，否则返回空。</returns>
    public TaskLogWriter GetOrOpenLog(Brimeto.SCS900.UI.IApplicationLanguage aLanguage, string aTaskFilePath)
    {
        if (logs.ContainsKey(aTaskFilePath))
        {
            //计算依附在此日志文件上的创作对象个数。
            WriterHandle refLogObj = logs[aTaskFilePath];
            refLogObj.AddRef(); //计数引用的日志对象个数加1。
            return refLogObj.Writer;
        }

        TaskLogWriter log = new TaskLogWriter(aLanguage);
        if (log.Open(aTaskFilePath))
        {
            logs[aTaskFilePath] = new WriterHandle(log);
            return log;
        }
        else
        {
            log.CloseLog();
        }

        return null;
    }

    /// <summary>
    /// 释放依附在日志文件上的日志对象。
    /// </summary>
    /// <param name="aLog">日志对象。</param>
    public bool ReleaseLog(TaskLogWriter aLog)
    {
        foreach (WriterHandle item in logs.Values)
        {
            if ((object)item.Writer == (object)aLog)
            {
                item.Release();
                if (item.IsUnreferenced())
                {// 此引用对象已经没有其他新的指向的时候删除。
                    logs.Remove(aLog.FilePath);
                    aLog.CloseLog();                        
                }
                return true;
            }
        }
        return false;
    }
    #endregion

    // helper class used to mark a log object has been used by other io object.
    private class WriterHandle {
        // 内部日志对象。
        private readonly TaskLogWriter writer;
        // 记录任务日志对象被依附的次数。
        private int refCount;
        /// <summary>
        /// 返回日志对象。
        /// </summary>
        public TaskLogWriter Writer {
            get {
                return writer;
            }
        }
        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="aLog">日志对象。</param>
        public WriterHandle(TaskLogWriter aLog) {
            writer = aLog;
            refCount = 1; // 自己对自己的依附。
        }
        /// <summary>
        /// 被动依附的次数加一。
        /// </summary>
        public void AddRef() {
            refCount = refCount + 1;
        }
        /// <summary>
        /// 日志添加的依附次数减一。
        /// </summary>
        public void Release() {
            refCount = refCount - 1;
        }
        /// <summary>
        /// 依附次数是否已归零。
        /// </summary>
        public bool IsUnreferenced() {
            return refCount == 0;
        }
    }
}
