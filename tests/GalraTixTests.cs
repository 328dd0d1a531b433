using System.Collections.Generic;
using System.Linq;
using GalraTix;
using UnityEngine;
using Xunit;

public class GalraTixTests : SceneTest
{
	class RecordingGoal : Goal
	{
		public List<string> log = new List<string>();

		public RecordingGoal(eGoalType type)
		{
			m_type = type;
		}

		public override void OnEnter(Brain brain) { base.OnEnter(brain); log.Add("enter"); }
		public override void Update() { base.Update(); log.Add("update"); }
		public override void OnExit() { base.OnExit(); log.Add("exit"); }
		public override void OnEvent(AIGenericEvent ev) { base.OnEvent(ev); log.Add(ev.eventName); }
		protected override void OnEnable() { log.Add("enable"); }
		protected override void OnDisable() { log.Add("disable"); }
	}

	class Jumper : MonoBehaviour
	{
		public int jumps = 0;

		void Jump() { jumps++; }
	}

	static AiWaypoint Waypoint(float x, float z)
	{
		AiWaypoint waypoint = new GameObject("Waypoint").AddComponent<AiWaypoint>();
		waypoint.transform.position = new Vector3(x, 0.0f, z);
		waypoint.Next = new AiWaypoint[0];
		return waypoint;
	}

	[Fact]
	public void WaypointHidesMarkerAndPicksANext()
	{
		GameObject marker = GameObject.CreatePrimitive(PrimitiveType.Cube);
		AiWaypoint waypoint = marker.AddComponent<AiWaypoint>();
		waypoint.Next = new AiWaypoint[0];
		Assert.False(marker.GetComponent<MeshRenderer>().enabled);
		Assert.Null(waypoint.GetRandomNext());

		waypoint.Next = new[] { Waypoint(1, 0), Waypoint(2, 0) };
		Assert.Equal(waypoint.Next, Enumerable.Range(0, 100).Select(i => waypoint.GetRandomNext()).Distinct().OrderBy(w => w.transform.position.x));
	}

	[Fact]
	public void BrainEntersUpdatesRemovesAndSendsEvents()
	{
		Brain brain = new GameObject("Bot").AddComponent<Brain>();
		RecordingGoal removed = new RecordingGoal(eGoalType.MOVE_ON_PATH);
		RecordingGoal running = new RecordingGoal(eGoalType.MOVE_TO_POSITION);
		RecordingGoal disabled = new RecordingGoal(eGoalType.MOVE_TO_POSITION);
		disabled.Enable(false);
		brain.AddGoal(removed);
		brain.AddGoal(running);
		brain.AddGoal(disabled);
		EngineHost.RunFrame(0.1f);
		EngineHost.RunFrame(0.1f);
		RecordingGoal added = new RecordingGoal(eGoalType.MOVE_TO_POSITION);
		brain.AddGoal(added);
		brain.OnEvent(new AIGenericEvent("ping"));
		Assert.Equal(new[] { "enter", "update", "ping" }, running.log);
		Assert.Equal(new[] { "disable" }, disabled.log);
		Assert.Empty(added.log);
		Assert.Same(running, brain.GetGoalByType(eGoalType.MOVE_TO_POSITION));

		removed.MarkToRemove();
		EngineHost.RunFrame(0.1f);
		Assert.Equal("exit", removed.log.Last());
		Assert.Equal("update", running.log.Last());
		Assert.False(brain.HasGoal(eGoalType.MOVE_ON_PATH));

		RecordingGoal next = new RecordingGoal(eGoalType.MOVE_ON_PATH);
		brain.SetGoal(next);
		Assert.All(new[] { running, disabled, added }, goal => Assert.Equal("exit", goal.log.Last()));
		Assert.True(brain.HasGoal(next));
		Assert.Null(brain.GetGoalByType(eGoalType.MOVE_TO_POSITION));
	}

	[Fact]
	public void GoalRunsSubGoalsAndEnablesOnChangeOnly()
	{
		Brain brain = new GameObject("Bot").AddComponent<Brain>();
		RecordingGoal goal = new RecordingGoal(eGoalType.MOVE_ON_PATH);
		RecordingGoal sub = new RecordingGoal(eGoalType.MOVE_TO_POSITION);
		goal.AddSubGoal(sub);
		brain.SetGoal(goal);
		EngineHost.RunFrame(0.1f);
		EngineHost.RunFrame(0.1f);
		EngineHost.RunFrame(0.1f);
		brain.OnEvent(new AIGenericEvent("ping"));
		Assert.Equal(new[] { "enter", "update", "ping" }, sub.log);

		sub.MarkToRemove();
		EngineHost.RunFrame(0.1f);
		Assert.Equal("exit", sub.log.Last());
		Assert.False(goal.HasSubGoal(sub));

		goal.log.Clear();
		goal.Enable(true);
		goal.Enable(false);
		goal.Enable(false);
		goal.Enable(true);
		Assert.Equal(new[] { "disable", "enable" }, goal.log);
	}

	/// <summary>
	/// Walks (0,2) with a jump, (2,2) with a wait, then (2,0); returns the frames until the goal
	/// is gone.
	/// </summary>
	static int WalkPath(float wait, List<AiWaypoint> reached, Jumper jumper)
	{
		AiWaypoint[] path = { Waypoint(0, 2), Waypoint(2, 2), Waypoint(2, 0) };
		path[0].Next = new[] { path[1] };
		path[0].Jump = true;
		path[1].Next = new[] { path[2] };
		path[1].WaitTimer = wait;
		GameObject bot = jumper.gameObject;
		bot.AddComponent<Rigidbody>();
		Brain brain = bot.AddComponent<Brain>();
		brain.SetGoal(new GoalMoveOnPath(path[0].gameObject, 4.0f, 40.0f, 0.3f, 1.0f));

		int frame = 0;
		for (; brain.HasGoals() && frame < 1000; frame++)
		{
			EngineHost.RunFrame(0.05f);
			AiWaypoint near = path.FirstOrDefault(w => (w.transform.position - bot.transform.position).magnitude < 0.3f);
			if ( (null != near) && !reached.Contains(near) )
			{
				reached.Add(near);
			}
		}
		return frame;
	}

	[Fact]
	public void GoalMoveOnPathWalksWaypointsInOrderAndEnds()
	{
		List<AiWaypoint> reached = new List<AiWaypoint>();
		Jumper jumper = new GameObject("Bot").AddComponent<Jumper>();
		int framesWithoutWait = WalkPath(0.0f, reached, jumper);
		Assert.Equal(new[] { 0.0f, 2.0f, 2.0f }, reached.Select(w => w.transform.position.x));
		Assert.Equal(new[] { 2.0f, 2.0f, 0.0f }, reached.Select(w => w.transform.position.z));
		Assert.Equal(1, jumper.jumps);
		Assert.True(framesWithoutWait < 1000);

		EngineHost.Clear();
		int framesWithWait = WalkPath(1.0f, new List<AiWaypoint>(), new GameObject("Bot").AddComponent<Jumper>());
		Assert.True(framesWithWait - framesWithoutWait >= 20, framesWithoutWait + " " + framesWithWait);
	}

	[Fact]
	public void GoalMoveToPositionAcceleratesCapsAndArrives()
	{
		GameObject bot = new GameObject("Bot");
		Rigidbody body = bot.AddComponent<Rigidbody>();
		Brain brain = bot.AddComponent<Brain>();
		brain.AddGoalAndActivate(new GoalMoveToPosition(new Vector3(10.0f, 0.0f, 0.0f), 2.0f, 10.0f, 0.5f, 4.0f));

		EngineHost.RunFrame(0.1f);
		Assert.Equal(1.0f, body.velocity.x, 3);
		EngineHost.RunFrame(0.1f);
		EngineHost.RunFrame(0.1f);
		Assert.Equal(2.0f, body.velocity.magnitude, 3);

		bot.transform.position = new Vector3(9.0f, 0.0f, 0.0f);
		EngineHost.RunFrame(0.1f);
		Assert.Equal(0.5f, body.velocity.magnitude, 3);

		bot.transform.position = new Vector3(10.0f, 5.0f, 0.1f);
		EngineHost.RunFrame(0.1f);
		EngineHost.RunFrame(0.1f);
		Assert.False(brain.HasGoals());
	}

	[Fact]
	public void EngineKeepsOneBareObject()
	{
		Engine.Create();
		GameObject first = Engine.EngineInstance;
		Assert.NotNull(first.GetComponent<DebugManager>());
		Assert.Null(first.GetComponent<Renderer>());
		Assert.Null(first.GetComponent<Collider>());
		Assert.Null(first.GetComponent<MeshFilter>());

		Engine.Create();
		Assert.False(first);
		Assert.True(Engine.EngineInstance);

		GameObject second = Engine.EngineInstance;
		Engine.Destroy();
		Assert.False(second);
		Assert.Null(Engine.EngineInstance);
	}

	[Fact]
	public void FadeLodFadesAndScalesTowardTheEnd()
	{
		GalraTix.GameManager.Instance = null;
		new GameObject("Camera").AddComponent<Camera>();
		GalraTix.GameManager settings = new GameObject("Settings").AddComponent<GalraTix.GameManager>();
		settings.ObjectsLodEnableFade = true;
		settings.ObjectsLodEnableScale = true;
		GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
		FadeLod lod = cube.AddComponent<FadeLod>();
		Renderer renderer = cube.GetComponent<Renderer>();

		cube.transform.position = new Vector3(0.0f, 0.0f, 40.0f);
		EngineHost.RunFrame(0.1f);
		Assert.Equal(50.0f, lod.LodDistEnd);
		Assert.Equal(0.48f, renderer.material.color.a, 2);
		Assert.Equal(0.48f, cube.transform.localScale.x, 2);

		cube.transform.position = new Vector3(0.0f, 0.0f, 26.0f);
		EngineHost.RunFrame(0.1f);
		Assert.True(renderer.material.color.a > 0.95f);

		cube.transform.position = new Vector3(0.0f, 0.0f, 24.0f);
		EngineHost.RunFrame(0.1f);
		Assert.Equal(1.0f, renderer.material.color.a);
		Assert.Equal(1.0f, cube.transform.localScale.x);

		cube.transform.position = new Vector3(40.0f, 0.0f, 1.0f);
		EngineHost.RunFrame(0.1f);
		Assert.Equal(1.0f, renderer.material.color.a);

		cube.transform.position = new Vector3(0.0f, 0.0f, 60.0f);
		EngineHost.RunFrame(0.1f);
		Assert.False(renderer.enabled);
		cube.transform.position = new Vector3(0.0f, 0.0f, 40.0f);
		EngineHost.RunFrame(0.1f);
		Assert.True(renderer.enabled);
	}

	[Fact]
	public void RandomizeActiveChildrenLeavesOneToActiveChildrenOn()
	{
		GameObject parent = new GameObject("Parent");
		for (int i = 0; i < 5; i++)
		{
			new GameObject("Child").transform.parent = parent.transform;
		}
		parent.SetActive(false);
		parent.AddComponent<RandomizeActiveChildren>().ActiveChildren = 2;
		parent.SetActive(true);

		List<GameObject> children = new List<GameObject>();
		Utils.GetGameObjectChildren(parent, children);
		Assert.InRange(children.Count(child => child.activeSelf), 1, 2);
	}

	[Fact]
	public void UtilsListChildren()
	{
		GameObject root = new GameObject("root");
		GameObject a = new GameObject("a");
		GameObject a1 = new GameObject("a1");
		GameObject b = new GameObject("b");
		a.transform.parent = root.transform;
		a1.transform.parent = a.transform;
		b.transform.parent = root.transform;

		List<GameObject> all = new List<GameObject>();
		Utils.GetGameObjectChildrenRecursively(root, all);
		Assert.Equal(new[] { a, a1, b }, all);

		List<GameObject> direct = new List<GameObject> { root };
		Utils.GetGameObjectChildren(root, direct);
		Assert.Equal(new[] { root, a, b }, direct);
	}

	[Fact]
	public void UtilsMathClampsAndMeasuresAngles()
	{
		Assert.Equal(0.0f, UtilsMath.ClampValue(-1.0f, 0.0f, 1.0f));
		Assert.Equal(1.0f, UtilsMath.ClampValue(2.0f, 0.0f, 1.0f));
		Assert.Equal(0.5f, UtilsMath.ClampValue(0.5f, 0.0f, 1.0f));

		Assert.Equal(1.0f, UtilsMath.AngleDir(new Vector2(1, 0), new Vector2(0, 1)));
		Assert.Equal(-1.0f, UtilsMath.AngleDir(new Vector2(1, 0), new Vector2(0, -1)));
		Assert.Equal(1.0f, UtilsMath.AngleDir(new Vector2(1, 0), new Vector2(2, 0)));
		Assert.Equal(-90.0f, UtilsMath.AngleDiff(new Vector2(1, 0), new Vector2(0, -1)), 3);
		Assert.Equal(90.0f, UtilsMath.AngleDiff(new Vector3(0, 0, 1), new Vector3(1, 0, 0), new Vector3(0, 1, 0)), 3);

		Assert.Equal(-90.0f, UtilsMath.NormalizeAngle(270.0f));
		Assert.Equal(90.0f, UtilsMath.NormalizeAngle(-270.0f));
		Assert.Equal(90.0f, UtilsMath.NormalizeAngle(90.0f));
		Assert.Equal(20.0f, UtilsMath.SmallestDiffBetweenAngles(350.0f, 10.0f));
		Assert.Equal(-20.0f, UtilsMath.SmallestDiffBetweenAngles(10.0f, 350.0f));
	}
}
