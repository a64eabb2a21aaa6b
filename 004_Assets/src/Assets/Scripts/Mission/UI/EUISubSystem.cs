namespace Assets.Scripts.Mission.UI
{
    /// <summary>
    /// Keys of the UiController subsystem dictionary. Each value may appear only once, because it
    /// is a dictionary key.
    /// </summary>
    public enum EUISubSystem
    {
        /// <summary>
        /// The order carries no meaning here, but the ordinal values change if entries are
        /// inserted.
        /// </summary>
        Combat,
        NpcInteraction,
        Minimap,
        Movement,
        ShortMessage,
        SkillBar,

        /// <summary>
        /// This enum is used to identify the key of the "Subsystems" dictionary in the UiController.
        /// The key then is mapped to an instance of the UiSubsytem class which should represent the image
        /// display likewise the rest of the UI. But currently it is only used as a "unique Key" in the dictionary.
        /// </summary>
        WindowImage,

        /// <summary>
        /// Unit frames for the enemy and the player are separate subsystems.
        /// </summary>
        EnemyUnitFrame,
        PlayerUnitFrame,
        EagleVision,
        ResultScreen,
        OnScreenMessage,

        /// <summary>
        /// Displays the active and finished objectives in a defined UI. Needs to be added and initialized
        /// in the UIController.CreateSubSystems method to be used. Works with the mission.ui and logicinterface.ui
        /// </summary>
        Objectives,
        /// <summary>
        /// The following screens are also dictionary keys only; each must be added in
        /// UIController.CreateSubSystems.
        /// </summary>
        Pause,
        Codex,
        LoadingScreen,
        MissionTargetIndicator,
        MissionIntroduction,
    }
}
