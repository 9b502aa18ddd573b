/*
 * Builds a measure-up wizard as a graph of steps: three fixed opening steps, then one of several
 * routes chosen by predicates, each ending at a shared USB panel step, with a settings export
 * command for the final step. Each step object is created once in the constructor and reused by
 * every route that passes it, so the bucket measurement, for example, is one instance shared by
 * all excavator chains. All routes except the point-capture branch are guarded by predicates read
 * from the measureupPanelTask instance, so its state decides the path taken after the averaging
 * step. Besides the links, the constructor passes ordered task lists to AddWizard, and each list
 * matches one linked route.
 */
using Brimeto.Notelib;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;


namespace Brimeto.SCS900.Data.DataManagement
{
	/// <summary>
	/// Workflow whose whole task graph is built in the constructor; beyond that it only supplies a
	/// name and the command for the final step.
	/// </summary>
	public class MeasureupWorkflow : DataPanelBasedWorkflow
	{
		/// <summary>
		/// The same resource string is also passed as the title of every AddWizard call in the
		/// constructor, so the workflow name and wizard titles change together only if both are
		/// edited.
		/// </summary>
		public override NLSmartString WorkflowName
		{
			get
			{
				return SCS900Strings.Task_Measureup;
			}
		}

		/// <summary>
		/// Every task is created before any link or wizard uses it, and links refer to these exact
		/// instances. A route connects only because both ends of each link are the same object used
		/// elsewhere, so swapping a local for a fresh instance in one call would leave a step that
		/// no other link reaches.
		/// </summary>
		public MeasureupWorkflow(IWorkflowArgs args) : base(args)
		{
			// Source of almost every route predicate below; its Is... methods are passed to
			// ConditionChecker as method groups, so they are not called here and are read against
			// this panel's state later.
			MeasureupPanelTask measureupPanelTask = new MeasureupPanelTask(base.Args);
			MachineTargetPanel machineTargetPanel = new MachineTargetPanel(base.Args);
			// Unlike the other steps it gets its own new AveragingModeSettingsArgs instead of the
			// shared base.Args, so its settings are held apart from the object the rest of the
			// workflow shares.
			AveragingModeSettingsTask averagingModeSettingsTask = new AveragingModeSettingsTask(new AveragingModeSettingsArgs(), true);
			ConcretePaverWorkflow concretePaverWorkflow = new ConcretePaverWorkflow(base.Args);
			// Hub after the averaging step for most machine types, and also the owner of
			// IsPaverMeasureupEnabled, the only route predicate not taken from measureupPanelTask.
			MeasureupPanWorkflow measureupPanWorkflow = new MeasureupPanWorkflow(base.Args);
			ExcavatorBucketMeasurement excavatorBucketMeasurement = new ExcavatorBucketMeasurement(base.Args);
			ExcavatorSensorPanel excavatorSensorPanel = new ExcavatorSensorPanel(base.Args);
			ExcavatorAutomaticsWorkflow excavatorAutomaticsWorkflow = new ExcavatorAutomaticsWorkflow(base.Args);
			LaserCatcherWorkflow laserCatcherWorkflow = new LaserCatcherWorkflow(base.Args);
			SecondCalibrationLinkage secondCalibrationLinkage = new SecondCalibrationLinkage(base.Args);
			ExcavatorThirdCalibrationWorkflow excavatorThirdCalibrationWorkflow = new ExcavatorThirdCalibrationWorkflow(base.Args);
			new ExcavatorCorWorkflow(base.Args);
			new ExcavatorCorWorkflow(base.Args);
			new ExcavatorCorTask(base.Args);
			// Reached only from measureupPanWorkflow under IsPaverMeasureupEnabled, and it leads
			// on to concretePaverWorkflow under that same predicate.
			PointCaptureStep pointCaptureStep = new PointCaptureStep(base.Args);
			// Final task and the last step of every route: reached from the excavator and dozer
			// reviews, from the curb and gutter step, or through the unconditional link out of
			// concretePaverWorkflow.
			MeasureUsbPanelTask measureUsbPanelTask = new MeasureUsbPanelTask(base.Args);
			ExcavatorReviewTask excavatorReviewTask = new ExcavatorReviewTask(base.Args);
			ExcavatorFirstReviewTask excavatorFirstReviewTask = new ExcavatorFirstReviewTask(base.Args);
			ExcavatorSecondReviewTask excavatorSecondReviewTask = new ExcavatorSecondReviewTask(base.Args);
			DozerReviewTask dozerReviewTask = new DozerReviewTask(base.Args);
			CurbTargetWorkflow curbTargetWorkflow = new CurbTargetWorkflow(base.Args);
			new CurbMoldMeasurementPage(base.Args);
			MeasureupCurbGutterWorkflow measureupCurbGutterWorkflow = new MeasureupCurbGutterWorkflow(base.Args);
			// The start is the same panel instance whose predicates guard the routes, so the
			// graph's entry and its branching state are one object.
			base.AddInitialTask(measureupPanelTask);
			// Every route below ends at this task, so it must be the same instance set here as the
			// final one.
			base.SetFinalTask(measureUsbPanelTask);
			// These two links carry no condition, so every run passes measureupPanelTask,
			// machineTargetPanel and averagingModeSettingsTask in that order before any branching.
			base.AddTaskLink(measureupPanelTask, machineTargetPanel);
			base.AddTaskLink(machineTargetPanel, averagingModeSettingsTask);
			// These links hang off measureupPanWorkflow's own predicate rather than the first
			// panel's, so a route that has reached measureupPanWorkflow can turn to
			// pointCaptureStep and then concretePaverWorkflow when IsPaverMeasureupEnabled holds.
			base.AddTaskLink(measureupPanWorkflow, new ConditionChecker(measureupPanWorkflow.IsPaverMeasureupEnabled), pointCaptureStep);
			base.AddTaskLink(pointCaptureStep, new ConditionChecker(measureupPanWorkflow.IsPaverMeasureupEnabled), concretePaverWorkflow);

			// Each block repeats one predicate on every link of its chain, tying the whole chain
			// to that condition. This one is the base excavator order: pan, bucket measurement,
			// sensor panel, first review, second calibration, second review, third calibration,
			// review, USB panel. With IsExcavatorLaserCatcherOn true the run is 12 tasks counting
			// the opening three.
			base.AddTaskLink(averagingModeSettingsTask, new ConditionChecker(measureupPanelTask.IsExcavatorLaserCatcherOn), measureupPanWorkflow);
			base.AddTaskLink(measureupPanWorkflow, new ConditionChecker(measureupPanelTask.IsExcavatorLaserCatcherOn), excavatorBucketMeasurement);
			base.AddTaskLink(excavatorBucketMeasurement, new ConditionChecker(measureupPanelTask.IsExcavatorLaserCatcherOn), excavatorSensorPanel);
			base.AddTaskLink(excavatorSensorPanel, new ConditionChecker(measureupPanelTask.IsExcavatorLaserCatcherOn), excavatorFirstReviewTask);
			base.AddTaskLink(excavatorFirstReviewTask, new ConditionChecker(measureupPanelTask.IsExcavatorLaserCatcherOn), secondCalibrationLinkage);
			base.AddTaskLink(secondCalibrationLinkage, new ConditionChecker(measureupPanelTask.IsExcavatorLaserCatcherOn), excavatorSecondReviewTask);
			base.AddTaskLink(excavatorSecondReviewTask, new ConditionChecker(measureupPanelTask.IsExcavatorLaserCatcherOn), excavatorThirdCalibrationWorkflow);
			base.AddTaskLink(excavatorThirdCalibrationWorkflow, new ConditionChecker(measureupPanelTask.IsExcavatorLaserCatcherOn), excavatorReviewTask);
			base.AddTaskLink(excavatorReviewTask, new ConditionChecker(measureupPanelTask.IsExcavatorLaserCatcherOn), measureUsbPanelTask);

			// Same as the block above except that laserCatcherWorkflow is inserted between the
			// sensor panel and the first review, giving 13 tasks.
			base.AddTaskLink(averagingModeSettingsTask, new ConditionChecker(measureupPanelTask.IsExcavatorLaserCatcherOff), measureupPanWorkflow);
			base.AddTaskLink(measureupPanWorkflow, new ConditionChecker(measureupPanelTask.IsExcavatorLaserCatcherOff), excavatorBucketMeasurement);
			base.AddTaskLink(excavatorBucketMeasurement, new ConditionChecker(measureupPanelTask.IsExcavatorLaserCatcherOff), excavatorSensorPanel);
			base.AddTaskLink(excavatorSensorPanel, new ConditionChecker(measureupPanelTask.IsExcavatorLaserCatcherOff), laserCatcherWorkflow);
			base.AddTaskLink(laserCatcherWorkflow, new ConditionChecker(measureupPanelTask.IsExcavatorLaserCatcherOff), excavatorFirstReviewTask);
			base.AddTaskLink(excavatorFirstReviewTask, new ConditionChecker(measureupPanelTask.IsExcavatorLaserCatcherOff), secondCalibrationLinkage);
			base.AddTaskLink(secondCalibrationLinkage, new ConditionChecker(measureupPanelTask.IsExcavatorLaserCatcherOff), excavatorSecondReviewTask);
			base.AddTaskLink(excavatorSecondReviewTask, new ConditionChecker(measureupPanelTask.IsExcavatorLaserCatcherOff), excavatorThirdCalibrationWorkflow);
			base.AddTaskLink(excavatorThirdCalibrationWorkflow, new ConditionChecker(measureupPanelTask.IsExcavatorLaserCatcherOff), excavatorReviewTask);
			base.AddTaskLink(excavatorReviewTask, new ConditionChecker(measureupPanelTask.IsExcavatorLaserCatcherOff), measureUsbPanelTask);

			// The NextGen laser On and Off blocks link exactly the same chains as the laser
			// catcher On and Off blocks above, only under different predicates, and they share the
			// same wizard lists.
			base.AddTaskLink(averagingModeSettingsTask, new ConditionChecker(measureupPanelTask.IsExcavatorNextGenLaserOn), measureupPanWorkflow);
			base.AddTaskLink(measureupPanWorkflow, new ConditionChecker(measureupPanelTask.IsExcavatorNextGenLaserOn), excavatorBucketMeasurement);
			base.AddTaskLink(excavatorBucketMeasurement, new ConditionChecker(measureupPanelTask.IsExcavatorNextGenLaserOn), excavatorSensorPanel);
			base.AddTaskLink(excavatorSensorPanel, new ConditionChecker(measureupPanelTask.IsExcavatorNextGenLaserOn), excavatorFirstReviewTask);
			base.AddTaskLink(excavatorFirstReviewTask, new ConditionChecker(measureupPanelTask.IsExcavatorNextGenLaserOn), secondCalibrationLinkage);
			base.AddTaskLink(secondCalibrationLinkage, new ConditionChecker(measureupPanelTask.IsExcavatorNextGenLaserOn), excavatorSecondReviewTask);
			base.AddTaskLink(excavatorSecondReviewTask, new ConditionChecker(measureupPanelTask.IsExcavatorNextGenLaserOn), excavatorThirdCalibrationWorkflow);
			base.AddTaskLink(excavatorThirdCalibrationWorkflow, new ConditionChecker(measureupPanelTask.IsExcavatorNextGenLaserOn), excavatorReviewTask);
			base.AddTaskLink(excavatorReviewTask, new ConditionChecker(measureupPanelTask.IsExcavatorNextGenLaserOn), measureUsbPanelTask);

			base.AddTaskLink(averagingModeSettingsTask, new ConditionChecker(measureupPanelTask.IsExcavatorNextGenLaserOff), measureupPanWorkflow);
			base.AddTaskLink(measureupPanWorkflow, new ConditionChecker(measureupPanelTask.IsExcavatorNextGenLaserOff), excavatorBucketMeasurement);
			base.AddTaskLink(excavatorBucketMeasurement, new ConditionChecker(measureupPanelTask.IsExcavatorNextGenLaserOff), excavatorSensorPanel);
			base.AddTaskLink(excavatorSensorPanel, new ConditionChecker(measureupPanelTask.IsExcavatorNextGenLaserOff), laserCatcherWorkflow);
			base.AddTaskLink(laserCatcherWorkflow, new ConditionChecker(measureupPanelTask.IsExcavatorNextGenLaserOff), excavatorFirstReviewTask);
			base.AddTaskLink(excavatorFirstReviewTask, new ConditionChecker(measureupPanelTask.IsExcavatorNextGenLaserOff), secondCalibrationLinkage);
			base.AddTaskLink(secondCalibrationLinkage, new ConditionChecker(measureupPanelTask.IsExcavatorNextGenLaserOff), excavatorSecondReviewTask);
			base.AddTaskLink(excavatorSecondReviewTask, new ConditionChecker(measureupPanelTask.IsExcavatorNextGenLaserOff), excavatorThirdCalibrationWorkflow);
			base.AddTaskLink(excavatorThirdCalibrationWorkflow, new ConditionChecker(measureupPanelTask.IsExcavatorNextGenLaserOff), excavatorReviewTask);
			base.AddTaskLink(excavatorReviewTask, new ConditionChecker(measureupPanelTask.IsExcavatorNextGenLaserOff), measureUsbPanelTask);

			// Automation On puts excavatorAutomaticsWorkflow between the sensor panel and the
			// first review, 13 tasks in all; the VAboom laser On block below links the same order.
			base.AddTaskLink(averagingModeSettingsTask, new ConditionChecker(measureupPanelTask.IsMachineTwoAutomationOn), measureupPanWorkflow);
			base.AddTaskLink(measureupPanWorkflow, new ConditionChecker(measureupPanelTask.IsMachineTwoAutomationOn), excavatorBucketMeasurement);
			base.AddTaskLink(excavatorBucketMeasurement, new ConditionChecker(measureupPanelTask.IsMachineTwoAutomationOn), excavatorSensorPanel);
			base.AddTaskLink(excavatorSensorPanel, new ConditionChecker(measureupPanelTask.IsMachineTwoAutomationOn), excavatorAutomaticsWorkflow);
			base.AddTaskLink(excavatorAutomaticsWorkflow, new ConditionChecker(measureupPanelTask.IsMachineTwoAutomationOn), excavatorFirstReviewTask);
			base.AddTaskLink(excavatorFirstReviewTask, new ConditionChecker(measureupPanelTask.IsMachineTwoAutomationOn), secondCalibrationLinkage);
			base.AddTaskLink(secondCalibrationLinkage, new ConditionChecker(measureupPanelTask.IsMachineTwoAutomationOn), excavatorSecondReviewTask);
			base.AddTaskLink(excavatorSecondReviewTask, new ConditionChecker(measureupPanelTask.IsMachineTwoAutomationOn), excavatorThirdCalibrationWorkflow);
			base.AddTaskLink(excavatorThirdCalibrationWorkflow, new ConditionChecker(measureupPanelTask.IsMachineTwoAutomationOn), excavatorReviewTask);
			base.AddTaskLink(excavatorReviewTask, new ConditionChecker(measureupPanelTask.IsMachineTwoAutomationOn), measureUsbPanelTask);

			// Automation Off runs both extra steps after the sensor panel, first
			// laserCatcherWorkflow and then excavatorAutomaticsWorkflow, 14 tasks in all.
			base.AddTaskLink(averagingModeSettingsTask, new ConditionChecker(measureupPanelTask.IsMachineTwoAutomationOff), measureupPanWorkflow);
			base.AddTaskLink(measureupPanWorkflow, new ConditionChecker(measureupPanelTask.IsMachineTwoAutomationOff), excavatorBucketMeasurement);
			base.AddTaskLink(excavatorBucketMeasurement, new ConditionChecker(measureupPanelTask.IsMachineTwoAutomationOff), excavatorSensorPanel);
			// Here the laser catcher follows the sensor panel; the VAboom laser Off chain below
			// puts it before the sensor panel instead, so the two chains differ in order.
			base.AddTaskLink(excavatorSensorPanel, new ConditionChecker(measureupPanelTask.IsMachineTwoAutomationOff), laserCatcherWorkflow);
			base.AddTaskLink(laserCatcherWorkflow, new ConditionChecker(measureupPanelTask.IsMachineTwoAutomationOff), excavatorAutomaticsWorkflow);
			base.AddTaskLink(excavatorAutomaticsWorkflow, new ConditionChecker(measureupPanelTask.IsMachineTwoAutomationOff), excavatorFirstReviewTask);
			base.AddTaskLink(excavatorFirstReviewTask, new ConditionChecker(measureupPanelTask.IsMachineTwoAutomationOff), secondCalibrationLinkage);
			base.AddTaskLink(secondCalibrationLinkage, new ConditionChecker(measureupPanelTask.IsMachineTwoAutomationOff), excavatorSecondReviewTask);
			base.AddTaskLink(excavatorSecondReviewTask, new ConditionChecker(measureupPanelTask.IsMachineTwoAutomationOff), excavatorThirdCalibrationWorkflow);
			base.AddTaskLink(excavatorThirdCalibrationWorkflow, new ConditionChecker(measureupPanelTask.IsMachineTwoAutomationOff), excavatorReviewTask);
			base.AddTaskLink(excavatorReviewTask, new ConditionChecker(measureupPanelTask.IsMachineTwoAutomationOff), measureUsbPanelTask);

			base.AddTaskLink(averagingModeSettingsTask, new ConditionChecker(measureupPanelTask.IsMachineTwoVAboomLaserOn), measureupPanWorkflow);
			base.AddTaskLink(measureupPanWorkflow, new ConditionChecker(measureupPanelTask.IsMachineTwoVAboomLaserOn), excavatorBucketMeasurement);
			base.AddTaskLink(excavatorBucketMeasurement, new ConditionChecker(measureupPanelTask.IsMachineTwoVAboomLaserOn), excavatorSensorPanel);
			base.AddTaskLink(excavatorSensorPanel, new ConditionChecker(measureupPanelTask.IsMachineTwoVAboomLaserOn), excavatorAutomaticsWorkflow);
			base.AddTaskLink(excavatorAutomaticsWorkflow, new ConditionChecker(measureupPanelTask.IsMachineTwoVAboomLaserOn), excavatorFirstReviewTask);
			base.AddTaskLink(excavatorFirstReviewTask, new ConditionChecker(measureupPanelTask.IsMachineTwoVAboomLaserOn), secondCalibrationLinkage);
			base.AddTaskLink(secondCalibrationLinkage, new ConditionChecker(measureupPanelTask.IsMachineTwoVAboomLaserOn), excavatorSecondReviewTask);
			base.AddTaskLink(excavatorSecondReviewTask, new ConditionChecker(measureupPanelTask.IsMachineTwoVAboomLaserOn), excavatorThirdCalibrationWorkflow);
			base.AddTaskLink(excavatorThirdCalibrationWorkflow, new ConditionChecker(measureupPanelTask.IsMachineTwoVAboomLaserOn), excavatorReviewTask);
			base.AddTaskLink(excavatorReviewTask, new ConditionChecker(measureupPanelTask.IsMachineTwoVAboomLaserOn), measureUsbPanelTask);
			// VAboom laser Off goes bucket measurement, laserCatcherWorkflow, sensor panel,
			// automatics, first review, which is 14 tasks and the order of the wizard list that
			// has laserCatcherWorkflow before excavatorSensorPanel.
			base.AddTaskLink(averagingModeSettingsTask, new ConditionChecker(measureupPanelTask.IsMachineTwoVAboomLaserOff), measureupPanWorkflow);
			base.AddTaskLink(measureupPanWorkflow, new ConditionChecker(measureupPanelTask.IsMachineTwoVAboomLaserOff), excavatorBucketMeasurement);
			base.AddTaskLink(excavatorBucketMeasurement, new ConditionChecker(measureupPanelTask.IsMachineTwoVAboomLaserOff), laserCatcherWorkflow);
			base.AddTaskLink(laserCatcherWorkflow, new ConditionChecker(measureupPanelTask.IsMachineTwoVAboomLaserOff), excavatorSensorPanel);
			base.AddTaskLink(excavatorSensorPanel, new ConditionChecker(measureupPanelTask.IsMachineTwoVAboomLaserOff), excavatorAutomaticsWorkflow);
			base.AddTaskLink(excavatorAutomaticsWorkflow, new ConditionChecker(measureupPanelTask.IsMachineTwoVAboomLaserOff), excavatorFirstReviewTask);
			base.AddTaskLink(excavatorFirstReviewTask, new ConditionChecker(measureupPanelTask.IsMachineTwoVAboomLaserOff), secondCalibrationLinkage);
			base.AddTaskLink(secondCalibrationLinkage, new ConditionChecker(measureupPanelTask.IsMachineTwoVAboomLaserOff), excavatorSecondReviewTask);
			base.AddTaskLink(excavatorSecondReviewTask, new ConditionChecker(measureupPanelTask.IsMachineTwoVAboomLaserOff), excavatorThirdCalibrationWorkflow);
			base.AddTaskLink(excavatorThirdCalibrationWorkflow, new ConditionChecker(measureupPanelTask.IsMachineTwoVAboomLaserOff), excavatorReviewTask);
			base.AddTaskLink(excavatorReviewTask, new ConditionChecker(measureupPanelTask.IsMachineTwoVAboomLaserOff), measureUsbPanelTask);

			// Laser catcher Active leaves out excavatorSensorPanel, going from bucket measurement
			// straight to the first review, 11 tasks in all; the Automation laser catcher On block
			// links the same chain.
			base.AddTaskLink(averagingModeSettingsTask, new ConditionChecker(measureupPanelTask.IsLaserCatcherActive), measureupPanWorkflow);
			base.AddTaskLink(measureupPanWorkflow, new ConditionChecker(measureupPanelTask.IsLaserCatcherActive), excavatorBucketMeasurement);
			base.AddTaskLink(excavatorBucketMeasurement, new ConditionChecker(measureupPanelTask.IsLaserCatcherActive), excavatorFirstReviewTask);
			base.AddTaskLink(excavatorFirstReviewTask, new ConditionChecker(measureupPanelTask.IsLaserCatcherActive), secondCalibrationLinkage);
			base.AddTaskLink(secondCalibrationLinkage, new ConditionChecker(measureupPanelTask.IsLaserCatcherActive), excavatorSecondReviewTask);
			base.AddTaskLink(excavatorSecondReviewTask, new ConditionChecker(measureupPanelTask.IsLaserCatcherActive), excavatorThirdCalibrationWorkflow);
			base.AddTaskLink(excavatorThirdCalibrationWorkflow, new ConditionChecker(measureupPanelTask.IsLaserCatcherActive), excavatorReviewTask);
			base.AddTaskLink(excavatorReviewTask, new ConditionChecker(measureupPanelTask.IsLaserCatcherActive), measureUsbPanelTask);

			// Inactive puts laserCatcherWorkflow where the sensor panel would be, between bucket
			// measurement and the first review, 12 tasks in all; the Automation laser catcher Off
			// block repeats this chain.
			base.AddTaskLink(averagingModeSettingsTask, new ConditionChecker(measureupPanelTask.IsLaserCatcherInactive), measureupPanWorkflow);
			base.AddTaskLink(measureupPanWorkflow, new ConditionChecker(measureupPanelTask.IsLaserCatcherInactive), excavatorBucketMeasurement);
			base.AddTaskLink(excavatorBucketMeasurement, new ConditionChecker(measureupPanelTask.IsLaserCatcherInactive), laserCatcherWorkflow);
			base.AddTaskLink(laserCatcherWorkflow, new ConditionChecker(measureupPanelTask.IsLaserCatcherInactive), excavatorFirstReviewTask);
			base.AddTaskLink(excavatorFirstReviewTask, new ConditionChecker(measureupPanelTask.IsLaserCatcherInactive), secondCalibrationLinkage);
			base.AddTaskLink(secondCalibrationLinkage, new ConditionChecker(measureupPanelTask.IsLaserCatcherInactive), excavatorSecondReviewTask);
			base.AddTaskLink(excavatorSecondReviewTask, new ConditionChecker(measureupPanelTask.IsLaserCatcherInactive), excavatorThirdCalibrationWorkflow);
			base.AddTaskLink(excavatorThirdCalibrationWorkflow, new ConditionChecker(measureupPanelTask.IsLaserCatcherInactive), excavatorReviewTask);
			base.AddTaskLink(excavatorReviewTask, new ConditionChecker(measureupPanelTask.IsLaserCatcherInactive), measureUsbPanelTask);

			base.AddTaskLink(averagingModeSettingsTask, new ConditionChecker(measureupPanelTask.IsAutomationLaserCatcherOn), measureupPanWorkflow);
			base.AddTaskLink(measureupPanWorkflow, new ConditionChecker(measureupPanelTask.IsAutomationLaserCatcherOn), excavatorBucketMeasurement);
			base.AddTaskLink(excavatorBucketMeasurement, new ConditionChecker(measureupPanelTask.IsAutomationLaserCatcherOn), excavatorFirstReviewTask);
			base.AddTaskLink(excavatorFirstReviewTask, new ConditionChecker(measureupPanelTask.IsAutomationLaserCatcherOn), secondCalibrationLinkage);
			base.AddTaskLink(secondCalibrationLinkage, new ConditionChecker(measureupPanelTask.IsAutomationLaserCatcherOn), excavatorSecondReviewTask);
			base.AddTaskLink(excavatorSecondReviewTask, new ConditionChecker(measureupPanelTask.IsAutomationLaserCatcherOn), excavatorThirdCalibrationWorkflow);
			base.AddTaskLink(excavatorThirdCalibrationWorkflow, new ConditionChecker(measureupPanelTask.IsAutomationLaserCatcherOn), excavatorReviewTask);
			base.AddTaskLink(excavatorReviewTask, new ConditionChecker(measureupPanelTask.IsAutomationLaserCatcherOn), measureUsbPanelTask);

			base.AddTaskLink(averagingModeSettingsTask, new ConditionChecker(measureupPanelTask.IsAutomationLaserCatcherOff), measureupPanWorkflow);
			base.AddTaskLink(measureupPanWorkflow, new ConditionChecker(measureupPanelTask.IsAutomationLaserCatcherOff), excavatorBucketMeasurement);
			base.AddTaskLink(excavatorBucketMeasurement, new ConditionChecker(measureupPanelTask.IsAutomationLaserCatcherOff), laserCatcherWorkflow);
			base.AddTaskLink(laserCatcherWorkflow, new ConditionChecker(measureupPanelTask.IsAutomationLaserCatcherOff), excavatorFirstReviewTask);
			base.AddTaskLink(excavatorFirstReviewTask, new ConditionChecker(measureupPanelTask.IsAutomationLaserCatcherOff), secondCalibrationLinkage);
			base.AddTaskLink(secondCalibrationLinkage, new ConditionChecker(measureupPanelTask.IsAutomationLaserCatcherOff), excavatorSecondReviewTask);
			base.AddTaskLink(excavatorSecondReviewTask, new ConditionChecker(measureupPanelTask.IsAutomationLaserCatcherOff), excavatorThirdCalibrationWorkflow);
			base.AddTaskLink(excavatorThirdCalibrationWorkflow, new ConditionChecker(measureupPanelTask.IsAutomationLaserCatcherOff), excavatorReviewTask);
			base.AddTaskLink(excavatorReviewTask, new ConditionChecker(measureupPanelTask.IsAutomationLaserCatcherOff), measureUsbPanelTask);

			// Dozer route: after measureupPanWorkflow it goes straight to dozerReviewTask and then
			// the USB panel, six tasks in all, the shortest route through the pan workflow.
			base.AddTaskLink(averagingModeSettingsTask, new ConditionChecker(measureupPanelTask.IsDozerSelected), measureupPanWorkflow);
			base.AddTaskLink(measureupPanWorkflow, new ConditionChecker(measureupPanelTask.IsDozerSelected), dozerReviewTask);
			base.AddTaskLink(dozerReviewTask, new ConditionChecker(measureupPanelTask.IsDozerSelected), measureUsbPanelTask);
			// Placer/spreader and concrete paver both run pan workflow then concretePaverWorkflow;
			// neither block links onward, because the unconditional link further down carries
			// concretePaverWorkflow to the USB panel.
			base.AddTaskLink(averagingModeSettingsTask, new ConditionChecker(measureupPanelTask.IsPlacerSpreaderSelected), measureupPanWorkflow);
			base.AddTaskLink(measureupPanWorkflow, new ConditionChecker(measureupPanelTask.IsPlacerSpreaderSelected), concretePaverWorkflow);
			base.AddTaskLink(averagingModeSettingsTask, new ConditionChecker(measureupPanelTask.IsConcretePaverSelected), measureupPanWorkflow);
			base.AddTaskLink(measureupPanWorkflow, new ConditionChecker(measureupPanelTask.IsConcretePaverSelected), concretePaverWorkflow);
			// Paver selection goes from the averaging step to curb target, curb and gutter
			// measure-up, then the USB panel. This route itself never passes measureupPanWorkflow,
			// so the point-capture links are not part of it.
			base.AddTaskLink(averagingModeSettingsTask, new ConditionChecker(measureupPanelTask.IsPaverSelected), curbTargetWorkflow);
			base.AddTaskLink(curbTargetWorkflow, new ConditionChecker(measureupPanelTask.IsPaverSelected), measureupCurbGutterWorkflow);
			base.AddTaskLink(measureupCurbGutterWorkflow, new ConditionChecker(measureupPanelTask.IsPaverSelected), measureUsbPanelTask);
			// Unconditional, so whichever predicate led into concretePaverWorkflow
			// (placer/spreader, concrete paver or point capture), the step after it is the USB
			// panel.
			base.AddTaskLink(concretePaverWorkflow, measureUsbPanelTask);

			// Each AddWizard call passes the same title and an ordered task list that matches one
			// linked route; this one is the six-task dozer route.
			base.AddWizard(SCS900Strings.Task_Measureup, measureupPanelTask, machineTargetPanel, averagingModeSettingsTask, measureupPanWorkflow, dozerReviewTask, measureUsbPanelTask);
			// Point-capture route: pan workflow, pointCaptureStep, concretePaverWorkflow, USB
			// panel.
			base.AddWizard(SCS900Strings.Task_Measureup, measureupPanelTask, machineTargetPanel, averagingModeSettingsTask, measureupPanWorkflow, pointCaptureStep, concretePaverWorkflow, measureUsbPanelTask);
			// Placer/spreader and concrete paver route without point capture.
			base.AddWizard(SCS900Strings.Task_Measureup, measureupPanelTask, machineTargetPanel, averagingModeSettingsTask, measureupPanWorkflow, concretePaverWorkflow, measureUsbPanelTask);
			// Curb route for paver selection, which skips measureupPanWorkflow.
			base.AddWizard(SCS900Strings.Task_Measureup, measureupPanelTask, machineTargetPanel, averagingModeSettingsTask, curbTargetWorkflow, measureupCurbGutterWorkflow, measureUsbPanelTask);
			// Base excavator order, linked by the laser catcher On and NextGen laser On chains.
			base.AddWizard(SCS900Strings.Task_Measureup, measureupPanelTask, machineTargetPanel, averagingModeSettingsTask, measureupPanWorkflow, excavatorBucketMeasurement, excavatorSensorPanel, excavatorFirstReviewTask, secondCalibrationLinkage, excavatorSecondReviewTask, excavatorThirdCalibrationWorkflow, excavatorReviewTask, measureUsbPanelTask);
			// Laser catcher after the sensor panel, as in the laser catcher Off and NextGen laser
			// Off chains.
			base.AddWizard(SCS900Strings.Task_Measureup, measureupPanelTask, machineTargetPanel, averagingModeSettingsTask, measureupPanWorkflow, excavatorBucketMeasurement, excavatorSensorPanel, laserCatcherWorkflow, excavatorFirstReviewTask, secondCalibrationLinkage, excavatorSecondReviewTask, excavatorThirdCalibrationWorkflow, excavatorReviewTask, measureUsbPanelTask);
			// Automatics after the sensor panel, as in the Automation On and VAboom laser On
			// chains.
			base.AddWizard(SCS900Strings.Task_Measureup, measureupPanelTask, machineTargetPanel, averagingModeSettingsTask, measureupPanWorkflow, excavatorBucketMeasurement, excavatorSensorPanel, excavatorAutomaticsWorkflow, excavatorFirstReviewTask, secondCalibrationLinkage, excavatorSecondReviewTask, excavatorThirdCalibrationWorkflow, excavatorReviewTask, measureUsbPanelTask);
			// Laser catcher before the sensor panel, then automatics, as in the VAboom laser Off
			// chain.
			base.AddWizard(SCS900Strings.Task_Measureup, measureupPanelTask, machineTargetPanel, averagingModeSettingsTask, measureupPanWorkflow, excavatorBucketMeasurement, laserCatcherWorkflow, excavatorSensorPanel, excavatorAutomaticsWorkflow, excavatorFirstReviewTask, secondCalibrationLinkage, excavatorSecondReviewTask, excavatorThirdCalibrationWorkflow, excavatorReviewTask, measureUsbPanelTask);
			// No sensor panel, as in the laser catcher Active and Automation laser catcher On
			// chains.
			base.AddWizard(SCS900Strings.Task_Measureup, measureupPanelTask, machineTargetPanel, averagingModeSettingsTask, measureupPanWorkflow, excavatorBucketMeasurement, excavatorFirstReviewTask, secondCalibrationLinkage, excavatorSecondReviewTask, excavatorThirdCalibrationWorkflow, excavatorReviewTask, measureUsbPanelTask);
			// Laser catcher in place of the sensor panel, as in the laser catcher Inactive and
			// Automation laser catcher Off chains.
			base.AddWizard(SCS900Strings.Task_Measureup, measureupPanelTask, machineTargetPanel, averagingModeSettingsTask, measureupPanWorkflow, excavatorBucketMeasurement, laserCatcherWorkflow, excavatorFirstReviewTask, secondCalibrationLinkage, excavatorSecondReviewTask, excavatorThirdCalibrationWorkflow, excavatorReviewTask, measureUsbPanelTask);
		}

		/// <summary>
		/// Supplies the command tied to the final step: each call builds a new
		/// SettingsExportCommand around the task it is given and reads no state of this workflow.
		/// </summary>
		protected override WorkflowCommand OnCreateFinalCommand(WorkflowPanelTask task)
		{
			return new SettingsExportCommand(task);
		}
	}
}
