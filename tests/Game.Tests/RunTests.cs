/*
 * Drives the in-game run through the live scene and checks it: starting from the lobby, the
 * one-time tutorial, the camera and snowball intro, brake and dash speeds, moving obstacles, coins
 * and vibration, groups up to the checkpoint, levelling up, layout reuse and multi-touch. Small
 * static helpers read what the scene currently shows, such as active components, effect counts,
 * runner state, camera, checkpoint, progress slider and level labels. Play writes user data after
 * Start and before StartRun so the run is built from it. Place and Fingers run a short time after
 * each move so triggers and state changes land before the next assertion.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    /// <summary>
    /// Only objects active in the hierarchy count, so a coin that was taken and deactivated drops
    /// out of the list.
    /// </summary>
    private static List<T> Active<T>() where T : Component
    {
        return Object.FindObjectsOfType<T>().Where(o => o.gameObject.activeInHierarchy).ToList();
    }

    /// <summary>
    /// Matches on the full key, e.g. Fx("Fx_brake") counts active effects whose Key is
    /// "Effect/Fx_brake".
    /// </summary>
    private static int Fx(string inName) { return Active<cEffectBase>().Count(e => e.Key == "Effect/" + inName); }
    private static float Z(Component inC) { return inC.transform.position.z; }
    private static eCHARACTER_STATE State { get { return Runner.GetCurStateKey(); } }
    private static Transform Cam { get { return cCameraManager.Instance.MainCamera.transform; } }
    private static cCheckPointMapObject CheckPoint { get { return cMapManager.Instance.CheckPoint; } }
    /// <summary>
    /// Reads the first UISlider under the in-game UI; the tests expect it to track runner z over
    /// the run length.
    /// </summary>
    private static float Slider { get { return Ui<cUI_InGame>(eUIKey.INGAME).GetComponentInChildren<UISlider>().value; } }

    /// <summary>
    /// Returns (level text, current level, next level), e.g. ("Level : 1", "1", "2") on level 1.
    /// </summary>
    private static (string, string, string) LevelLabels()
    {
        Dictionary<string, string> l = Labels(Ui<cUI_InGame>(eUIKey.INGAME));
        return (l["_levelLabel"], l["_curLevelLabel"], l["_nextLevelLabel"]);
    }

    // A run past the tutorial, coins always drawn, from the given saved layout if any.
    private void Play(int inLevel, params int[] inLayout)
    {
        Start();
        // A value of 1 skips the tutorial; the first test shows the save holding 1 once the
        // tutorial has closed.
        cUserInfo.UserInfoData.IsTutorial = 1;
        cUserInfo.UserInfoData.PlayLevel = inLevel;
        cExcelDataManager.CommonData.minCoinRate = 100;
        if (inLayout.Length > 0)
        {
            // The saved list is tagged with inLevel, and each index is looked up in the balance
            // data and added in the given order, so group order follows inLayout.
            cUserInfo.ObstacleInfoData.Lelvel = inLevel;
            cUserInfo.ObstacleInfoData.ObstacleDataList.Clear();
            foreach (int index in inLayout)
            {
                cObstacleDisposeInfo info = new cObstacleDisposeInfo();
                info.SetData(cExcelDataManager.GetObstacleBalanceData(index));
                cUserInfo.ObstacleInfoData.ObstacleDataList.Add(info);
            }
        }
        StartRun();
    }

    private static void Place(float inZ, float inX = 0f, float inY = 0f)
    {
        // Moving the runner and running 0.05 s lets any trigger at the new spot fire before the
        // caller asserts.
        Runner.SetPosition(new Vector3(inX, inY, inZ));
        Run(0.05f);
    }

    private static void Fingers(bool inDown, params int[] inIds)
    {
        foreach (int id in inIds)
        {
            // Each id gets its own point: id 0 at x 260 and id 1 at x 460, both at y 640. Two
            // frames then run so the touches are handled.
            if (inDown) { Host.TouchDown(id, new Vector2(260 + 200 * id, 640)); } else { Host.TouchUp(id); }
        }
        Run(Host.FrameTime * 2);
    }

    private static void HitObstacle()
    {
        // Puts the runner on the center of the first active collider tagged "Obstacle"; the tests
        // use this to kill the runner.
        Vector3 at = Active<Collider>().First(c => c.CompareTag("Obstacle")).bounds.center;
        Place(at.z, at.x, at.y);
    }

    // Puts the runner in the Dispose trigger of each group ahead in turn; gives the groups' z.
    private static List<float> PassGroups(System.Action inAfterEach = null)
    {
        List<float> passed = new List<float>();
        // Takes the nearest active group strictly ahead of the runner. Placing the runner 1.2 past
        // it means the next query finds the following group, and the loop ends when none is ahead.
        // With groups at 20 and 35, the runner goes to 21.2 and then to 36.2.
        for (cObstacleGroupBase g; (g = Active<cObstacleGroupBase>().Where(o => Z(o) > Z(Runner)).OrderBy(Z).FirstOrDefault()) != null;)
        {
            passed.Add(Z(g));
            Place(Z(g) + 1.2f);
            inAfterEach?.Invoke();
        }
        return passed;
    }

    /// <summary>
    /// The first start shows story loading while the state is still NONE, then the tutorial. The
    /// tutorial flag is saved to disk, and a second start goes straight to START.
    /// </summary>
    [Fact]
    public void StartGameBuildsTheRunThenTheTutorialOnlyTheFirstTime()
    {
        Start();
        Click(Ui<cUI_Lobby>(eUIKey.LOBBY), "Click_Start");
        Assert.Equal((eMAIN_STATE.INGAME, "Cha_01(Clone)"), (MainState, Runner.name));
        Assert.Equal((eCHARACTER_STATE.IDLE, Vector3.zero), (State, Runner.GetPosition()));
        Assert.Equal(("Level : 1", "1", "2"), LevelLabels());
        // At the start the progress is 0, with three obstacle groups and ten map pieces active.
        Assert.Equal((0f, 3, 10), (Slider, Active<cObstacleGroupBase>().Count, Active<cMap>().Count));
        Assert.True(cCameraManager.Instance.MainCamera.enabled);
        Assert.True(Object.FindObjectsOfType<Light>().Single(l => l.name == "_inGameLight").enabled);
        Run(1.8f);
        Assert.Equal(eGAME_STATE.NONE, GameState);
        Assert.NotNull(Ui<cUI_StoryLoading>(eUIKey.STORY_LOADING));
        RunUntil(() => GameState == eGAME_STATE.TUTORIAL, 0.5f);
        Assert.Null(Ui<cUI_StoryLoading>(eUIKey.STORY_LOADING));
        // Reads the JSON file itself, so the flag is checked on disk and not only in memory.
        Assert.Equal(1, JsonUtility.FromJson<cUserInfoData>(File.ReadAllText(Path.Combine(DataPath, "UserInfoData.json"))).IsTutorial);
        Click(Ui<cUI_Tutorial>(eUIKey.TUTORIAL), "Click_Close");
        Assert.Equal(eGAME_STATE.START, GameState);
        Assert.Null(Ui<cUI_Tutorial>(eUIKey.TUTORIAL));

        Start();
        Click(Ui<cUI_Lobby>(eUIKey.LOBBY), "Click_Start");
        RunUntil(() => GameState != eGAME_STATE.NONE, 3f);
        Assert.Equal(eGAME_STATE.START, GameState);
    }

    [Fact]
    public void StartShowsTheRunnerRollsTheSnowballThenTheCameraFollowsAndPlayRuns()
    {
        Start();
        cUserInfo.UserInfoData.IsTutorial = 1;
        Click(Ui<cUI_Lobby>(eUIKey.LOBBY), "Click_Start");
        RunUntil(() => GameState == eGAME_STATE.START, 3f);
        // The intro camera sits 6 units from the origin, along back rotated by Euler(15, 150, 0).
        Assert.True((Cam.position - Quaternion.Euler(15, 150, 0) * Vector3.back * 6).magnitude < 0.01f);
        cSnowBall ball = Object.FindObjectOfType<cSnowBall>();
        float ballZ = Z(ball);
        // After 0.7 s the runner still idles while the ball has rolled more than 3 units. After
        // 0.85 s play has begun and the camera still faces -z.
        Run(0.7f);
        Assert.Equal((eGAME_STATE.START, eCHARACTER_STATE.IDLE), (GameState, State));
        Assert.True(Z(ball) > ballZ + 3f);
        Run(0.15f);
        Assert.Equal((eGAME_STATE.PLAY, eCHARACTER_STATE.RUN, true), (GameState, State, Cam.forward.z < 0f));
        Run(3f);
        // Once following, the camera looks forward pitched 25 degrees and trails the runner by 4
        // to 7 units.
        Assert.True((Cam.forward - Quaternion.Euler(25, 0, 0) * Vector3.forward).magnitude < 0.01f);
        Assert.InRange(Z(Cam) - Z(Runner), -7f, -4f);
    }

    [Fact]
    public void TouchBrakesWithEasedForceToTheFloorAndReleaseDashesToTheCap()
    {
        Play(1);
        Run(1.5f);
        // Steady running speed is 9. Braking eases down, landing between 7 and 8.9 after 0.2 s
        // rather than dropping at once, and reaches the 0.5 floor by 1.2 s.
        Assert.Equal(9f, Runner.GetVelocity().z, 3);
        Touch(true);
        Assert.Equal((eCHARACTER_STATE.BRAKE, 1, 0, true), (State, Fx("Fx_brake"), Fx("Fx_run"), AudioController.IsPlaying("SFX_Brake")));
        Run(0.2f);
        Assert.InRange(Runner.GetVelocity().z, 7f, 8.9f);
        Run(1f);
        Assert.Equal(0.5f, Runner.GetVelocity().z, 3);
        Touch(false);
        Assert.Equal((eCHARACTER_STATE.RUN, 0, 1, false), (State, Fx("Fx_brake"), Fx("Fx_run"), AudioController.IsPlaying("SFX_Brake")));
        Run(0.2f);
        // On release the speed rises from the 0.5 floor to between 0.6 and 3 within 0.2 s.
        Assert.InRange(Runner.GetVelocity().z, 0.6f, 3f);
    }

    [Fact]
    public void ObstaclesMoveCoinsPayAndTheDangerZoneShakes()
    {
        // Balance indices 2, 3 and 1 are expected to give exactly one doughnut group and one
        // symmetry group.
        Play(1, 2, 3, 1);
        cObstacleGroupBase ring = Active<cObstacleGroupDoughnut>().Single(), walls = Active<cObstacleGroupSymmetry>().Single();
        List<cCoin> coins = Active<cCoin>();
        Place(Z(ring));
        int taken = coins.Count(c => !c.gameObject.activeInHierarchy);
        Assert.True(taken > 0 && Fx("Fx_coineat") > 0);
        // Each taken coin pays 10 and vibrates once while vibration is on. After IsVibrationValue
        // is set to 0, coins still pay but the count stays the same.
        Assert.Equal((10 * taken, taken), (cGameInfoData.GetGameCoin(), Host.VibrateCount));
        cUserInfo.UserInfoData.IsVibrationValue = 0;
        Place(Z(walls));
        Assert.True(cGameInfoData.GetGameCoin() > 10 * taken);
        Assert.Equal(taken, Host.VibrateCount);

        // The runner moves back near the start and brakes while the obstacles animate: within 0.5
        // s the sphere swings 1.5 to 2.6 in x and the ring rises to 4 to 5.8.
        Place(2f);
        Touch(true);
        Collider ringCol = ring.GetComponentsInChildren<Collider>().Single(c => c.CompareTag("Obstacle"));
        cObstacleSphere sphere = Active<cObstacleSphere>().Single();
        cObstacleSymmetry left = walls.GetComponentsInChildren<cObstacleSymmetry>().Single(w => w.IsLeft);
        float sphereX = sphere.GetPosition().x;
        Vector3 open = left.GetPosition();
        Run(0.5f);
        Assert.InRange(Mathf.Abs(sphere.GetPosition().x - sphereX), 1.5f, 2.6f);
        Assert.InRange(ringCol.bounds.center.y, 4f, 5.8f);
        int most = 0;
        // Each poll also records the highest count of active spheres, so most >= 2 covers the
        // whole wait and not just its end.
        System.Func<eOBSTACLE_SYMMETRY_STATE, bool> wallIs = s => { most = System.Math.Max(most, Active<cObstacleSphere>().Count); return left.GetCurStateKey() == s; };
        RunUntil(() => wallIs(eOBSTACLE_SYMMETRY_STATE.CLOSE_WAIT), 5f);
        // The closed wall sits at its group's position with one Fx_obstacle3 and the rock sound.
        // It then reopens to where it started.
        Assert.Equal((walls.GetPosition(), 1), (left.GetPosition(), Fx("Fx_obstacle3")));
        Assert.Contains("[Audio] play SFX_Rock", Printed);
        RunUntil(() => wallIs(eOBSTACLE_SYMMETRY_STATE.OPEN_WAIT), 5f);
        Assert.Equal(open, left.GetPosition());
        Assert.True(most >= 2);

        List<cObstacleSphere> shown = Active<cObstacleSphere>();
        // Waits for a sphere not seen before and stands 1.2 in front of it on its x. This weak hit
        // brakes the runner, plays its sound and offsets the shake child.
        RunUntil(() => Active<cObstacleSphere>().Except(shown).Any(), 3f);
        Vector3 near = Active<cObstacleSphere>().Except(shown).First().GetPosition();
        Place(near.z - 1.2f, near.x);
        Assert.Equal(eCHARACTER_STATE.BRAKE, State);
        Assert.Contains("[Audio] play SFX_WeakCollision", Printed);
        Assert.NotEqual(Vector3.zero, Runner.transform.Find("_objectShake").localPosition);
    }

    [Fact]
    public void PassingEveryGroupPlacesAllDrawnGroupsThenTheCheckpoint()
    {
        Play(2);
        List<cObstacleDisposeInfo> drawn = cUserInfo.ObstacleInfoData.ObstacleDataList;
        // Run length is 20 plus every group's forward and backward interval plus 15; with
        // intervals summing to 100, end is 135.
        float end = 20f + drawn.Sum(d => d.Interval + d.IntervalBackward) + 15f;
        List<float> passed = PassGroups(() =>
        {
            Assert.InRange(Slider, Z(Runner) / end - 0.01f, Z(Runner) / end + 0.001f);
            // Coins more than 5 units behind the runner must already be gone.
            Assert.DoesNotContain(Active<cCoin>(), c => Z(c) < Z(Runner) - 5f);
            // The score equals one clear only after the first group, and at that point the map
            // spans -300 to 150.
            if (cGameInfoData.GetGameScore() == GAME_SCORE_TYPE.OBSTACLE_CLEAR)
            {
                Assert.Equal((-300f, 150f), (Active<cMap>().Min(Z), Active<cMap>().Max(Z)));
            }
        });
        // Level 2 draws four groups. Each passed group adds OBSTACLE_CLEAR, and the idle
        // checkpoint sits 15 past the last group.
        Assert.Equal((4, 4), (drawn.Count, passed.Count));
        Assert.Equal(passed.Count * GAME_SCORE_TYPE.OBSTACLE_CLEAR, cGameInfoData.GetGameScore());
        Assert.Equal(eCHECK_POINT_STATE.IDLE, CheckPoint.GetCurStateKey());
        Assert.Equal(passed.Last() + 15f, Z(CheckPoint), 3);
    }

    [Fact]
    public void ReachingTheCheckpointLevelsUpAndRunsAgainAfterTheAnimation()
    {
        Play(2);
        Run(3f);
        Touch(true);
        PassGroups();
        float finish = Z(CheckPoint);
        // Stopping 0.6 short of the checkpoint and releasing the brake triggers the clear. The
        // level rises to 3 in the labels, the save and the layout, a screenshot is taken, and
        // three new groups start more than 20 past the finish.
        Place(finish - 0.6f);
        Touch(false);
        Assert.Equal((eCHARACTER_STATE.LEVEL_UP, eCHECK_POINT_STATE.CLEAR), (State, CheckPoint.GetCurStateKey()));
        Assert.Equal(("Level : 3", "3", "4"), LevelLabels());
        Assert.Equal((3, 3, 1), (cUserInfo.UserInfoData.PlayLevel, cUserInfo.ObstacleInfoData.Lelvel, Fx("Fx_twirling")));
        Assert.NotNull(cShareManager.Instance.GetGameScreenShotTexture());
        List<cObstacleGroupBase> next = Active<cObstacleGroupBase>();
        Assert.Equal((3, true), (next.Count, next.Min(Z) > finish + 20f));
        Assert.InRange(Slider, 0f, 0.05f);
        // The level-up state lasts between 1.3 and 1.6 s, after which the runner runs again with
        // the camera turned toward +x.
        Run(1.3f);
        Assert.Equal(eCHARACTER_STATE.LEVEL_UP, State);
        Run(0.3f);
        Assert.Equal(eCHARACTER_STATE.RUN, State);
        Assert.True(Cam.forward.x > 0.1f);
    }

    [Fact]
    public void ALevelPlayedAgainReusesItsSavedLayout()
    {
        Play(1);
        System.Func<List<float>> groups = () => Active<cObstacleGroupBase>().Select(Z).OrderBy(z => z).ToList();
        // The sorted group z values are the layout. They must match after dying and returning
        // home, and again after a fresh Start.
        List<float> layout = groups();
        HitObstacle();
        RunUntil(() => Ui<cUI_Result>(eUIKey.RESULT) != null, 3f);
        Click(Ui<cUI_Result>(eUIKey.RESULT), "Click_Home");
        RunUntil(() => MainState == eMAIN_STATE.LOBBY && Ui<cUI_Lobby>(eUIKey.LOBBY) != null, 5f);
        StartRun();
        Assert.Equal(layout, groups());
        Start();
        StartRun();
        Assert.Equal(layout, groups());

        // Replays hand the saved dispose infos back to the pool once, so no later layout holds one twice.
        List<cObstacleDisposeInfo> drawn = cUserInfo.ObstacleInfoData.ObstacleDataList;
        for (int i = 0; i < 60; i++)
        {
            cObstacleManager.Instance.Clear();
            // Resets level 1 for the first 30 rounds, then levels 2 to 31 (i - 28), and checks
            // every time that no info is listed twice.
            cObstacleManager.Instance.ResetObstacleGroup(i < 30 ? 1 : i - 28, Vector3.zero);
            Assert.Equal(drawn.Count, drawn.Distinct().Count());
        }
    }

    [Fact]
    public void TwoFingerRulesAndReleaseAfterDeath()
    {
        Play(1);
        // Two fingers down together brake, and lifting both resumes running.
        Fingers(true, 0, 1);
        Assert.Equal(eCHARACTER_STATE.BRAKE, State);
        Fingers(false, 0, 1);
        Assert.Equal(eCHARACTER_STATE.RUN, State);
        // A second finger on and off while the first is held leaves the brake on.
        Fingers(true, 0);
        Fingers(true, 1);
        Fingers(false, 1);
        Assert.Equal(eCHARACTER_STATE.BRAKE, State);

        // Lifting the finger after the death keeps the runner in DIE instead of switching it back
        // to RUN.
        HitObstacle();
        Touch(false);
        Assert.Equal(eCHARACTER_STATE.DIE, State);
    }
}
