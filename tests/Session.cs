using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Brimeto.SCS900.Data.DataManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A start of the program on a fresh data folder, with the user's typed lines scripted.
/// </summary>
internal sealed class Session
{
	public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "dm-tests-" + Guid.NewGuid().ToString("N"));
	private readonly StringWriter m_Output = new StringWriter();

	public string Output { get { return m_Output.ToString(); } }

	/// <summary>The folder that stands for the memory card (--removable); none when null.</summary>
	public string RemovableFolder;

	/// <summary>Starts the program and types the lines at its prompt.</summary>
	public Session Run(params string[] lines)
	{
		return Start(lines, prompt: true);
	}

	/// <summary>Starts the program, runs the set-up (as the program's own code would), then types the lines at its prompt.</summary>
	public Session Run(Action setUp, params string[] lines)
	{
		return Start(lines, prompt: true, setUp: setUp);
	}

	/// <summary>Starts the program with the lines as the answers to what it then shows; the program ends after them.</summary>
	public Session Start(string[] lines, bool prompt = false, Action setUp = null)
	{
		StringReader input = new StringReader(string.Join("\n", lines) + "\n");
		SCS900ShapeObjectDB.Instance.RemoveAllDocuments();
		ModuleStart.Start(DataFolder, RemovableFolder, input, m_Output);
		try
		{
			if (setUp != null)
				setUp();
			if (prompt)
				ModuleStart.Prompt(input, m_Output);
		}
		finally
		{
			ModuleStart.Stop();
		}
		return this;
	}

	/// <summary>
	/// Starts the program as its Main does: the set-up (if any), then the opening of the last work order
	/// (OpenWOWorkflow, its panels accepted unseen), then the lines at the prompt (and before it, to the
	/// opening's panels).
	/// </summary>
	public Session Open(Action setUp, params string[] lines)
	{
		return Start(lines, prompt: true, setUp: () =>
		{
			if (setUp != null)
				setUp();
			ModuleStart.OpenLastWorkOrder(m_Output);
		});
	}

	public Session Open(params string[] lines)
	{
		return Open(null, lines);
	}

	/// <summary>A file in the data folder with the lines as its text.</summary>
	public string WriteFile(string name, params string[] lines)
	{
		string path = Path.Combine(DataFolder, name);
		File.WriteAllLines(path, lines);
		return path;
	}

	/// <summary>As Open, with what the host then adds to the open job (its lines, station setups) added before the lines at the prompt.</summary>
	public Session Open(Action setUp, Action opened, params string[] lines)
	{
		return Start(lines, prompt: true, setUp: () =>
		{
			if (setUp != null)
				setUp();
			ModuleStart.OpenLastWorkOrder(m_Output);
			opened();
		});
	}

	/// <summary>Runs the action in the culture named, then sets the thread's culture back.</summary>
	public static void InCulture(string name, Action action)
	{
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
		try
		{
			action();
		}
		finally
		{
			Thread.CurrentThread.CurrentCulture = culture;
		}
	}
}
