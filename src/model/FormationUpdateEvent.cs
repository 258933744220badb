namespace model
{
    /// <summary>
    /// The event sent with NotifyType.FormationUpdate; its first argument is the formation.
    /// </summary>
    public class FormationUpdateEvent : GameEvent
    {
        public FormationUpdateEvent()
        {
        }
    }
}
