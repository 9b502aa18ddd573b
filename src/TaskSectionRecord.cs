/*
 * Bundles a task section's name, ObsGId and comment text as a value type; the two-argument
 * constructor sets the comments to the empty value.
 */
using Brimeto.Notelib;

internal struct TaskSectionRecord
{
	public NLSmartString Name;
	public NLSmartString ObsGId;
	public NLSmartString Comments;
	public TaskSectionRecord(NLSmartString name, NLSmartString obsGId)
	{
		this.Name = name;
		this.Comments = NLSmartString.Empty;
		this.ObsGId = obsGId;
	}
	public TaskSectionRecord(NLSmartString name, NLSmartString obsGId, NLSmartString comments)
	{
		this.Name = name;
		this.Comments = comments;
		this.ObsGId = obsGId;
	}
}
