/*
 * Plays the game headless through Host, checking level 0's layout, the drive to the end with its
 * sign panels, the level changes, and steering by swipes. RunUntil steps frames until a condition
 * holds. StartLevel loads a level and steps until the Car object exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using Xunit;

// One class, so that the tests take turns over the stand-in's static scene.
public class GameTests {
    private static void RunUntil ( Func<bool> done ) {
        // 2000 frames is 40 s of game time; reaching that limit does not fail the test by itself,
        // but the asserts after it do.
        for ( int frame = 0; frame < 2000 && ! done (); frame++ ) {
            Application.RunFrame ();
        }
    }
    
    private static Transform Car () {
        return GameObject.Find ("Car").transform;
    }
    
    private static void StartLevel ( int level ) {
        Host.Play (level);
        RunUntil (() => GameObject.Find ("Car") != null);
    }
    
    [Fact]
    public void LevelMapLoadsAndShows () {
        StartLevel (0);
        
        Assert.Equal ((2f, 0f), (Car ().position.x, Car ().position.y));
        Assert.Equal (15, GameObject.scene.Count (o => o.name == "Road" || o.name == "Grass"));
        Assert.Contains (GameObject.scene, o => o.GetComponent<SignScript> ()?.monument.image == "stop" && o.transform.position.y == 1);
    }
    
    [Fact]
    public void CarDrivesToTheEndOpeningPanelsForSignsOnItsRoadThenLoadsTheNextLevel () {
        StartLevel (0);
        RunUntil (() => Constants.currentLevel == 1);
        
        // A panel's Image sprite carries the resource name of its monument's image.
        Assert.Equal ("stop", GameObject.Find ("CanvasUI/Glass/Sign stop").GetComponent<Image> ().sprite.name);
        Assert.NotNull (GameObject.Find ("CanvasUI/Glass/Sign school"));
        Assert.Null (GameObject.Find ("CanvasUI/Glass/Sign start"));
        Assert.Null (GameObject.Find ("CanvasUI/Glass/Sign yield"));
        
        // Between the level number changing and the old car vanishing, 2 to 2.05 s of game time
        // must pass, that is 100 to 102 frames of 0.02 s.
        float end = Time.time;
        RunUntil (() => GameObject.Find ("Car") == null);
        Assert.InRange (Time.time - end, 2f, 2.05f);
        Assert.Equal ("Level", Application.loadedLevelName);
    }
    
    [Fact]
    public void FinishingLevelTwoLoadsTheLobby () {
        StartLevel (2);
        Assert.Equal (1f, Car ().position.x);
        RunUntil (() => Application.loadedLevelName == "Lobby");
        
        Assert.Equal ("Lobby", Application.loadedLevelName);
    }
    
    [Fact]
    public void DragToTheLeftTurnsLeftAtTheJunction () {
        StartLevel (0);
        Host.Swipe ("Left");
        // Left is index 3 in DisplayCar's order, giving -90 × 3, which is kept unnormalized.
        Assert.Equal (-270f, GameObject.Find ("Car/Arrow").transform.localRotation.eulerAngles.z);
        RunUntil (() => Car ().position.x < 2);
        
        Assert.Equal (2f, Car ().position.y);
    }
    
    [Fact]
    public void SwipeTowardASideWithNoRoadGoesStraightOn () {
        StartLevel (0);
        Host.Swipe ("Right");
        RunUntil (() => Car ().position.y > 2);
        
        Assert.Equal (2f, Car ().position.x);
    }
}
