/*
 * Checks a camera rotation component that orbits its object around the origin, and a message
 * manager that delivers events by type to registered observers.
 */
using System.Collections.Generic;
using Norvelix;
using UnityEngine;
using Xunit;

public class Issue2Tests
{
    class SolvedObserver : IObserver, IGenericObserver<OnSolvedPuzzleEntityEvent>
    {
        public List<string> Got = new List<string>();
        public void ReceiveMessage(OnSolvedPuzzleEntityEvent ev) { Got.Add(ev.m_puzzleId); }
    }

    class ShowObserver : IObserver, IGenericObserver<WillShowPuzzleEntityEvent>
    {
        public int Count;
        public void ReceiveMessage(WillShowPuzzleEntityEvent ev) { Count++; }
    }

    [Fact]
    public void CameraRotationTurns25DegreesAroundOriginInOneSecond()
    {
        TestGame.Fresh();
        var go = new GameObject("cam");
        go.transform.position = new Vector3(10, 0, 0);
        go.AddComponent<VPCameraRotation>();
        EngineLoop.RunFrames(60);
        Vector3 p = go.transform.position;
        // The test treats 60 frames as one second; (10,0,0) turned 25° about y ends near (9.06, 0,
        // -4.23), so z goes negative.
        Assert.Equal(10 * System.Math.Cos(25 * System.Math.PI / 180), p.x, 2);
        Assert.Equal(-10 * System.Math.Sin(25 * System.Math.PI / 180), p.z, 2);
        Assert.Equal(25, go.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void MessengerDeliversOnceByTypeUntilRemoved()
    {
        TestGame.Fresh();
        var messenger = new MessageManager();
        var solved = new SolvedObserver();
        var show = new ShowObserver();
        messenger.AddObserver(solved);
        // Adding the same observer twice must still deliver p1 to it only once, as the single
        // entry in Got shows.
        messenger.AddObserver(solved);
        messenger.AddObserver(show);
        messenger.BroadcastMessage(new OnSolvedPuzzleEntityEvent("p1"));
        Assert.True(messenger.RemoveObserver(solved));
        // After removal p2 reaches no one; ShowObserver stays at 0 because only solved events are
        // broadcast.
        messenger.BroadcastMessage(new OnSolvedPuzzleEntityEvent("p2"));
        Assert.Equal(new[] { "p1" }, solved.Got);
        Assert.Equal(0, show.Count);
    }
}
