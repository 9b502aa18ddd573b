using Brimeto.Notelib;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// class used when import message box is displayed. It contains informtaion to the nature of the message and How the workflow should handle it.
    /// </summary>
    public class WarningMessage
    {
        private readonly NLSmartString msg;
        private readonly MessageBoxType msgType;

        public NLSmartString Msg
        {
            get { return msg; }
        }

        public MessageBoxType MsgType
        {
            get { return msgType; }
        }
		
		public WarningMessage(NLSmartString msg, MessageBoxType type)
		{
            this.msg = msg;
            this.msgType = type;
        }
    

        public virtual void HandleResult(MessageBoxResultType type)
        { }
    }

    /// <summary>
    /// A specialized WarningMessage class representing the conversion warning message.
    /// </summary>
    public class DesignUnitWarningMessage : WarningMessage
    {
        public DesignUnitWarningMessage(NLSmartString msg, MessageBoxType type) : base(msg, type)
        {            
        }

        /// <summary>
        /// After the user clicks the conversion message box the set the user choice for showing the warning.
        /// </summary>
        public override void HandleResult(MessageBoxResultType type)
        {                      
            SCS900.Framework.Workflow.WorkflowArgsQuickModifier wo = SCS900.Framework.Workflow.WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(typeof(SCS900.Framework.WorkflowArgs.OpenWOWorkflowArgs));
            wo.SetBoolValue(SCS900.Framework.WorkflowArgs.OpenWOWorkflowArgs.ShowDesignUnitWarning, type == MessageBoxResultType.Yes);            
        }

    }
}
