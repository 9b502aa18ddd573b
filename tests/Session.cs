using System;
using System.IO;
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

	/// <summary>Starts the program and types the lines at its prompt.</summary>
	public Session Run(params string[] lines)
	{
		return Start(lines, prompt: true);
	}

	/// <summary>Starts the program with the lines as the answers to what it then shows.</summary>
	public Session Start(string[] lines, bool prompt = false)
	{
		StringReader input = new StringReader(string.Join("\n", lines) + "\n");
		ModuleStart.Start(DataFolder, null, input, m_Output);
		if (prompt)
			ModuleStart.Prompt(input, m_Output);
		return this;
	}
}
