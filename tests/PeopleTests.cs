/*
 * Tests the civilian script PeopleState and the waypoint search of PeopleTraffic. State reads each
 * civilian's current state from its field ONLYTOSEEE through Field. Civilians builds a small scene
 * with two civilians and the saucer between them, loads it and steps one frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static GameScene;
using Object = UnityEngine.Object;

public class PeopleTests : SceneTest
{
    static PeopleState.CivilianState State(PeopleState civilian) => (PeopleState.CivilianState)Field(civilian, "ONLYTOSEEE");

    /// <summary>
    /// Two civilians beside each other, the second's current node 30 units away, the first with none, and the saucer
    /// at the height given.
    /// </summary>
    static PeopleState[] Civilians(PeopleState.CivilianState first, PeopleState.CivilianState second, float saucerHeight)
    {
        // The saucer at x 0.5 lies 0.5 across from both civilians, so its height sets how near the
        // player is to each of them; at height 2 that distance is about 2.06.
        Player(V(0.5f, saucerHeight, 0));
        var node = Obj("Waypoint", V(30, 0, 0));
        // The node's only next node is itself.
        node.AddComponent<Waypoint>().possibleNodes = new[] { node };
        PeopleState[] civilians = { Civilian(V(0, 0, 0)), Civilian(V(1, 0, 0)) };
        civilians[0].startState = first;
        civilians[1].startState = second;
        civilians[1].curNode = node;
        Engine.Load();
        Engine.Step(Frame);
        return civilians;
    }

    [Fact]
    public void CivilianWalksItsWaypointChain()
    {
        LoadScene();
        PeopleState civilian = Object.FindObjectOfType<PeopleState>();
        GameObject next = civilian.curNode;
        Assert.Same(next, civilian.preNode.GetComponent<Waypoint>().possibleNodes[0]);
        // After 10.5 s the walker should have reached that node; the node becomes preNode, and its
        // first possible node becomes the new curNode.
        Play(10.5f);
        Assert.Same(next, civilian.preNode);
        Assert.Same(next.GetComponent<Waypoint>().possibleNodes[0], civilian.curNode);
        Assert.Equal(1, civilian.anim.GetFloat("moveForward"));
        Assert.Equal(PeopleState.CivilianState.WalkAround, State(civilian));
    }

    [Fact]
    public void CivilianSitsOrStaysAndWithThePlayerNearFleesOrRunsInToKick()
    {
        PeopleState[] civilians = Civilians(PeopleState.CivilianState.Sit, PeopleState.CivilianState.Stay, 2);
        Assert.True(civilians[0].anim.GetBool("siting"));
        Assert.Equal(0.9f, civilians[0].GetComponent<CharacterController>().height);
        Assert.False(civilians[1].anim.GetBool("siting"));
        Play(4.8f);
        Assert.Equal(new[] { PeopleState.CivilianState.Sit, PeopleState.CivilianState.Stay }, civilians.Select(State));

        // By 6.8 s the sitting civilian should be attacking with trigerAttack on, and the standing
        // one should be running for its node 30 units away.
        Play(2);
        Assert.Equal(PeopleState.CivilianState.Atack, State(civilians[0]));
        Assert.True(((GameObject)Field(civilians[0], "trigerAttack")).activeSelf);
        Assert.True(civilians[0].anim.GetBool("kick"));
        Assert.Equal(PeopleState.CivilianState.RunAway, State(civilians[1]));
        Assert.Equal(civilians[1].curNode.transform.position, civilians[1].aiBot.destination);
    }

    [Fact]
    public void TwoKicksOrOneHammerBlowKillACivilian()
    {
        PeopleState[] civilians = Civilians(PeopleState.CivilianState.Stay, PeopleState.CivilianState.Stay, 1);
        // With the saucer at height 1, one kick leaves the civilian alive and a second kick kills
        // it; a single Hummer call kills the other civilian.
        civilians[0].Kick();
        Assert.False(civilians[0].anim.GetBool("dead"));
        civilians[0].Kick();
        civilians[1].Hummer();
        Engine.Step(Frame);
        Assert.All(civilians, civilian =>
        {
            Assert.Equal(PeopleState.CivilianState.Die, State(civilian));
            Assert.True(civilian.anim.GetBool("dead"));
            Assert.False(civilian.aiBot.enabled);
            Assert.All(civilian.GetComponentsInChildren<Collider>(), c => Assert.False(c.enabled));
            // Death should drop the body to y -2.9, to three decimals.
            Assert.Equal(-2.9f, civilian.transform.position.y, 3);
        });
        // The watch for the player, begun while alive, ends with them dead.
        Play(5);
        Assert.All(civilians, civilian => Assert.Equal(PeopleState.CivilianState.Die, State(civilian)));
    }

    [Fact]
    public void FindNearTargetTakesTheFirstWaypointWithin40ElseARandomOne()
    {
        var traffic = Obj("People", V(0, 0, 0)).AddComponent<PeopleTraffic>();
        Waypoint[] nodes = new[] { V(0, 0, 0), V(100, 0, 0), V(110, 0, 0) }.Select(p => Obj("Waypoint", p).AddComponent<Waypoint>()).ToArray();
        Engine.Load();
        // The point at 115 lies within 40 of both 100 (15 away) and 110 (5 away); nodes[1] is
        // found first, so it wins over the nearer node.
        Assert.Same(nodes[1], traffic.FindNearTarget(Obj("Near", V(115, 0, 0)).transform));
        Transform far = Obj("Far", V(1000, 0, 0)).transform;
        // The point at 1000 is within 40 of no node, so twenty picks are expected to hit all three
        // nodes at random.
        Assert.Equal(3, Enumerable.Range(0, 20).Select(i => traffic.FindNearTarget(far)).Distinct().Count());
    }
}
