/*
 * Appends task file sections to a UTF-8 log file through a StreamWriter, with
 * TaskLogSettings.IfCreateLogFile deciding whether any file is touched. Open must come before
 * WriteSection. When logging is disabled, Open only records the path, IsOpen tests that path
 * instead of the writer, and WriteSection writes nothing but still returns true. CloseLog and
 * Dispose both close and drop the writer.
 */
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Resources;

internal class TaskLogWriter : System.IDisposable {
    private string filePath;
    private System.IO.StreamWriter writer;
    private IApplicationLanguage language;
    public string FilePath {
        get {
            return filePath;
        }

        private set {
            filePath = value;
        }
    }
    private System.IO.StreamWriter Writer {
        get {
            return writer;
        }

        set {
            writer = value;
        }
    }
    public IApplicationLanguage Language {
        get {
            return language;
        }

        private set {
            language = value;
        }
    }
    /// <summary>
    /// 构造函数，创建日志对象。
    /// </summary>
    /// <param name="aLanguage">初始化写入日志时的UI语言。</param>
    public TaskLogWriter(IApplicationLanguage aLanguage)
    {
        Language = aLanguage;
        FilePath = null;
    }
    public void Dispose()
    {
        // 释放所有非托管资源和所有托管资源。
        if (Writer != null)
        {
            Writer.Close();
            Writer = null;
        }
    }
    /// <summary>
    /// 初始化一个任务日志对象，打开一个任务日志文件。
    /// </summary>
    /// <param name="aLogFileName">任务日志文件路径。</param>
    public bool Open(string aLogFileName)
    {
        try
        {
            if (TaskLogSettings.IfCreateLogFile)
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(aLogFileName));
                // Append keeps earlier entries of the same log, and FileShare.Read lets other
                // readers open the file while it is being written.
                System.IO.FileStream fs = new System.IO.FileStream(aLogFileName, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.Read);
                Writer = new System.IO.StreamWriter(fs, System.Text.Encoding.UTF8, 1024);
            }
            FilePath = aLogFileName;
            return true;
        }
        catch (System.Exception)
        {
            // Any failure while creating the directory or the file returns false and leaves
            // FilePath unset, so IsOpen stays false.
            return false;
        }
    }
    /// <summary>
    /// 查询日志文件是否成功打开。
    /// </summary>
    public bool IsOpen()
    {
        if (TaskLogSettings.IfCreateLogFile)
        {
            return Writer != null;
        }
        return !string.IsNullOrEmpty(FilePath);
    }
    /// <summary>
    /// 关闭日志文件。
    /// </summary>
    public bool CloseLog()
    {
        this.Dispose();
        return true;
    }
    /// <summary>
    /// 将任务一文件段写入日志文件。
    /// </summary>
    /// <param name="aSection">任务文件段。</param>
    /// <returns>写入成功返回true;否则返回false。</returns>
    public bool WriteSection(GCTaskSection aSection)
    {
        if (TaskLogSettings.IfCreateLogFile)
        {
            Brimeto.SCS900.UI.IApplicationLanguage du = null;
            // When the stored language differs from the active display language, the UI is
            // switched to the stored one for the entry lines and switched back afterwards.
            // Language then holds the language that was active before.
            if (Language != null && Language != GCDocumentManager.Instance.Application.LanguageController.ActiveDisplayLanguage)
            {
                du = GCDocumentManager.Instance.Application.LanguageController.ActiveDisplayLanguage;

                GCDocumentManager.Instance.Application.LanguageController.SwitchLanguage(Language, false);

                Language = du; // 用于下一次切换语言之后调用，这里是保证语言切换后再写入标题就不会写入错误日志。
            }
            foreach (TaskSectionRecord item in aSection.Entries)
            {
                // Each entry is written with a four-argument format string: the section name, the
                // entry name, ObsGId and the comments.
                Writer.WriteLine(Strings.mRTKInContinScanSt, aSection.SectionName, item.Name, item.ObsGId, item.Comments);
            }

            if (du != null)
            {
                GCDocumentManager.Instance.Application.LanguageController.SwitchLanguage(du, false);

            }
            // The closing line is written after the language is restored, and Flush pushes the
            // buffered text to the file after each section.
            Writer.WriteLine(Strings.mLoadPointMg);
            Writer.Flush();
        }
        return true;
    }
    /// <summary>
    /// 将任务二文件段写入日志文件。
    /// </summary>
    /// <param name="aSection">任务文件段。</param>
    /// <returns>写入成功返回true;否则返回false。</returns>
    public bool CanWriteSection(GCTaskSection aSection)
    {
        return true;
    }
}
