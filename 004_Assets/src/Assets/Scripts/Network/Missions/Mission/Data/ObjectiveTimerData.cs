/*
 * Holds a timer objective's duration and three result/progress pairs, and converts them to and
 * from ObjectiveTimerContent. Each pair is kept as an ObjectiveResultWrapper: the protocol
 * constructor builds a wrapper from each protocol result, and SerializeProto turns each wrapper
 * back with ToProtobuf. The shared objective fields pass through the base class as nested base
 * content.
 */
using System;
using ProtoBuf;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [Serializable]
    public sealed class ObjectiveTimerData : ObjectiveBaseData
    {
        public int TimeInSeconds = 300; // 5 minutes

        /// <summary>
        /// By default, completion reports Succeeded for both result and progress.
        /// </summary>
        public ObjectiveResultWrapper CompletionResultWrapper =
            new ObjectiveResultWrapper(AcierProtocol.EObjectiveResult.Succeeded_EObjectiveResult, AcierProtocol.EObjectiveProgress.Succeeded_EObjectiveProgress);
        /// <summary>
        /// The initial pair defaults to an Undefined result with NotStarted progress.
        /// </summary>
        public ObjectiveResultWrapper InitialResultWrapper =
            new ObjectiveResultWrapper(AcierProtocol.EObjectiveResult.Undefined_EObjectiveResult, AcierProtocol.EObjectiveProgress.NotStarted_EObjectiveProgress);
        /// <summary>
        /// Termination defaults to a Failed result, while progress stays NotStarted.
        /// </summary>
        public ObjectiveResultWrapper TerminationResultWrapper =
            new ObjectiveResultWrapper(AcierProtocol.EObjectiveResult.Failed_EObjectiveResult, AcierProtocol.EObjectiveProgress.NotStarted_EObjectiveProgress);


        public ObjectiveTimerData()
        {
        }

        /// <summary>
        /// All four fields are replaced, so none of the field defaults survive a load from protocol
        /// data.
        /// </summary>
        public ObjectiveTimerData(AcierProtocol.ObjectiveTimerContent _objectiveTimerContent) : base(_objectiveTimerContent.ObjectiveBaseContent)
        {
            TimeInSeconds            = _objectiveTimerContent.TimeInSeconds;
            CompletionResultWrapper = new ObjectiveResultWrapper(_objectiveTimerContent.CompletionResult);
            InitialResultWrapper    = new ObjectiveResultWrapper(_objectiveTimerContent.InitialResult);
            TerminationResultWrapper = new ObjectiveResultWrapper(_objectiveTimerContent.TerminationResult);
        }

        public override IExtensible SerializeProto()
        {
            // All three wrappers are converted before the message is built, and each must be
            // non-null at this point.
            var completionResult  = CompletionResultWrapper.ToProtobuf();
            var initialResult     = InitialResultWrapper.ToProtobuf();
            var terminationResult = TerminationResultWrapper.ToProtobuf();
            return new AcierProtocol.ObjectiveTimerContent
                   {
                       ObjectiveBaseContent = (AcierProtocol.ObjectiveBaseContent)base.SerializeProto(),
                       TimeInSeconds        = TimeInSeconds,
                       CompletionResult     = completionResult,
                       InitialResult        = initialResult,
                       TerminationResult    = terminationResult,
                   };
        }
    }
}
