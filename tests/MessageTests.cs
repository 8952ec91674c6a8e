/*
 * Checks KMessageManager's delivery rules through the message and handler types. A message reaches
 * a handler only when its type and key (an int, a string or a GameObject) match the handler's
 * subscription. Sending with no key uses channel -1. A muted handler is skipped, and missing
 * arguments arrive as their type's default. Unsubscribing works even during delivery. Handlers
 * subscribe by message type and key, and messages carry their arguments and are sent with Emit.
 * Every test unsubscribes its handlers at the end, so no subscription outlives it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MessageTests
{
    [Fact]
    public void IntChannelReachesOnlyItsSubscribers()
    {
        List<int> got3 = new List<int>();
        List<int> got4 = new List<int>();
        KMsgHandler1<int> h3 = new KMsgHandler1<int>(v => got3.Add(v));
        KMsgHandler1<int> h4 = new KMsgHandler1<int>(v => got4.Add(v));
        h3.SubscribeMsg("T_IntChannel", 3);
        h4.SubscribeMsg("T_IntChannel", 4);

        // Key 3 reaches only h3 and key 4 only h4; key 5 has no subscriber and T_Other matches
        // neither type, so each list ends with exactly one value.
        new KMsg1("T_IntChannel", 7).Emit(3);
        new KMsg1("T_IntChannel", 8).Emit(4, true);
        new KMsg1("T_IntChannel", 9).Emit(5);
        new KMsg1("T_Other", 10).Emit(3);

        Assert.Equal(new[] { 7 }, got3);
        Assert.Equal(new[] { 8 }, got4);
        KMessageManager.UnSubscribeMsg(h3);
        KMessageManager.UnSubscribeMsg(h4);
    }

    [Fact]
    public void NoKeyIsChannelMinusOne()
    {
        int count = 0;
        KMsgHandler0 h = new KMsgHandler0(() => count++);
        // With no key the handler is subscribed on channel -1.
        h.SubscribeMsg("T_NoKey");

        new KMsg("T_NoKey").Emit();
        new KMsg("T_NoKey").Emit(-1, true);
        new KMsg("T_NoKey").Emit(KMessageManager.ESendType.eToClient);
        new KMsg("T_NoKey").Emit("-1");

        // Four sends but an expected count of 3: exactly one of these four forms is not treated as
        // the no-key channel.
        Assert.Equal(3, count);
        KMessageManager.UnSubscribeMsg(h);
    }

    [Fact]
    public void StringChannelReachesOnlyItsSubscribers()
    {
        List<string> gotA = new List<string>();
        List<string> gotB = new List<string>();
        // Each handler stores its two arguments joined, so "x" and true become "xTrue" and one
        // assert checks both values.
        KMsgHandler2<string, bool> ha = new KMsgHandler2<string, bool>((s, b) => gotA.Add(s + b));
        KMsgHandler2<string, bool> hb = new KMsgHandler2<string, bool>((s, b) => gotB.Add(s + b));
        ha.SubscribeMsg("T_StrChannel", "tutorialA");
        hb.SubscribeMsg("T_StrChannel", "tutorialB");

        new KMsg2("T_StrChannel", "x", true).Emit("tutorialA", true);
        new KMsg2("T_StrChannel", "y", false).Emit("tutorialB");
        // Key -1 matches neither string subscription, so "z" reaches no one.
        new KMsg2("T_StrChannel", "z", true).Emit(-1);

        Assert.Equal(new[] { "xTrue" }, gotA);
        Assert.Equal(new[] { "yFalse" }, gotB);
        KMessageManager.UnSubscribeMsg(ha);
        KMessageManager.UnSubscribeMsg(hb);
    }

    [Fact]
    public void GameObjectKeyReachesOnlyItsSubscribers()
    {
        GameObject goA = new GameObject("T_KeyA");
        GameObject goB = new GameObject("T_KeyB");
        List<float> gotA = new List<float>();
        List<float> gotB = new List<float>();
        KMsgHandler1<float> ha = new KMsgHandler1<float>(v => gotA.Add(v));
        KMsgHandler1<float> hb = new KMsgHandler1<float>(v => gotB.Add(v));
        // A GameObject works as a key the same way: each handler only gets messages emitted with
        // its own object.
        ha.SubscribeMsg("SyncDecHealth", goA);
        hb.SubscribeMsg("SyncDecHealth", goB);

        // NetworkView.Execute reuses one shared message object for every call.
        KMsg1 shared = new KMsg1();
        shared.SetMsgType("SyncDecHealth");
        shared.m_arg1 = 1.5f;
        // The same message object is sent twice with a new argument; each handler must get the
        // value set just before its own Emit, 1.5 for goA and 2.5 for goB.
        shared.Emit(goA, true);
        shared.m_arg1 = 2.5f;
        shared.Emit(goB, true);
        // Key -1 matches neither GameObject subscription.
        new KMsg1("SyncDecHealth", 3.5f).Emit(-1);

        Assert.Equal(new[] { 1.5f }, gotA);
        Assert.Equal(new[] { 2.5f }, gotB);
        KMessageManager.UnSubscribeMsg(ha);
        KMessageManager.UnSubscribeMsg(hb);
        Object.Destroy(goA);
        Object.Destroy(goB);
    }

    [Fact]
    public void MutedHandlerGetsNothingUntilUnmuted()
    {
        int count = 0;
        KMsgHandler0 h = new KMsgHandler0(() => count++);
        h.SubscribeMsg("T_Mute");

        // While the connect flag is false the handler stays subscribed but is skipped; setting it
        // back to true resumes delivery without subscribing again.
        h.SetConnectFlag(false);
        new KMsg("T_Mute").Emit();
        Assert.Equal(0, count);

        h.SetConnectFlag(true);
        new KMsg("T_Mute").Emit();
        Assert.Equal(1, count);
        KMessageManager.UnSubscribeMsg(h);
    }

    [Fact]
    public void UnsubscribeStopsDeliveryAndAcceptsNull()
    {
        int count = 0;
        KMsgHandler0 h = new KMsgHandler0(() => count++);
        h.SubscribeMsg("T_Unsub", 2);
        // UnSubscribeMsg accepts null and a handler that was already removed without throwing.
        KMessageManager.UnSubscribeMsg(null);
        KMessageManager.UnSubscribeMsg(h);
        KMessageManager.UnSubscribeMsg(h);
        new KMsg("T_Unsub").Emit(2);
        // Emitting a type that nobody subscribed to is accepted as well.
        new KMsg("T_NobodyListens").Emit(2);
        Assert.Equal(0, count);
    }

    [Fact]
    public void MissingArgumentsArriveAsDefault()
    {
        List<int> got = new List<int>();
        KMsgHandler1<int> h = new KMsgHandler1<int>(v => got.Add(v));
        h.SubscribeMsg("T_FewerArgs");
        // A message with no arguments sent to a one-argument handler delivers default(int), which
        // is 0.
        new KMsg("T_FewerArgs").Emit(KMessageManager.ESendType.eToClient);
        Assert.Equal(new[] { 0 }, got);
        KMessageManager.UnSubscribeMsg(h);
    }

    [Fact]
    public void HandlerMayUnsubscribeAnotherDuringDelivery()
    {
        int count = 0;
        KMsgHandler0 second = new KMsgHandler0(() => count++);
        KMsgHandler0 first = new KMsgHandler0(() => KMessageManager.UnSubscribeMsg(second));
        first.SubscribeMsg("T_Reentrant");
        second.SubscribeMsg("T_Reentrant");
        // first runs and removes second during this Emit; count staying 0 shows that second is not
        // called for the same delivery and that the removal does not break it.
        new KMsg("T_Reentrant").Emit();
        Assert.Equal(0, count);
        KMessageManager.UnSubscribeMsg(first);
    }

    [Fact]
    public void GuiEventClickReachesSubscriberWithItsArguments()
    {
        GameObject go = new GameObject("T_Button");
        KGuiInt param = go.AddComponent<KGuiInt>();
        // The click argument comes from the KGuiInt on the same object, so the handler should
        // receive 42.
        param.m_param1 = 42;
        KGuiEvent1 evt = go.AddComponent<KGuiEvent1>();
        evt.m_msgOnClick = "T_OnClickUnit";

        List<int> got = new List<int>();
        KMsgHandler1<int> h = new KMsgHandler1<int>(v => got.Add(v));
        // The handler listens on -1, which is where a click goes while no channel name is set.
        h.SubscribeMsg("T_OnClickUnit", -1);

        go.SendMessage("OnClick");
        Assert.Equal(new[] { 42 }, got);

        // With a channel name the click goes to that channel only.
        evt.m_msgChannel = "T_Panel";
        go.SendMessage("OnClick");
        // The second click went to T_Panel, so the list still holds only the first 42.
        Assert.Equal(new[] { 42 }, got);

        KMessageManager.UnSubscribeMsg(h);
        Object.Destroy(go);
    }
}
