namespace GameClient
{
    /// <summary>
    /// Payload type of MessageInvoker.registerInvoke; the event is never raised, so it has no
    /// members.
    /// </summary>
    class UserInfo
    {
    }
}
