/*
 * Hierarchical AI goals. A Goal runs its sub-goals the same way Brain runs top-level goals: it
 * enters new enabled ones, updates active ones and drops those marked for removal. OnEnter must
 * run before Update, because it stores the Brain and GameObject that subclasses use.
 * GoalMoveOnPath walks an AiWaypoint graph by keeping one GoalMoveToPosition sub-goal per
 * waypoint, waiting and optionally sending Jump at each one. GoalMoveToPosition accelerates the
 * Rigidbody toward a point in the horizontal plane and marks itself for removal when it arrives.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GalraTix
{
public class Goal
{
	#region Public members

	public bool m_enabled = true;
	public bool m_active = false;
	public bool m_remove = false;
	public eGoalType m_type;

	#endregion
	
	#region Protected members

	protected Brain m_brain;
	protected GameObject m_gameObject;
	protected List<Goal> m_subGoals = new List<Goal>();

	#endregion


	#region Public methods

	public virtual void OnEnter(Brain brain)
	{
		m_brain = brain;
		m_gameObject = m_brain.gameObject;
	}

	public virtual void Update()
	{
		for (int i = 0; i < m_subGoals.Count; i++)
		{
			if (true == m_subGoals[i].m_remove)
			{
				m_subGoals[i].OnExit();
				m_subGoals.RemoveAt(i);
				i--;
			}
			else
			{
				if (true == m_subGoals[i].m_enabled)
				{
					if (false == m_subGoals[i].m_active)
					{
						m_subGoals[i].OnEnter(m_brain);
						m_subGoals[i].Active(true);
					}
					else
					{
						m_subGoals[i].Update();
					}
				}
			}
		}
	}

	/// <summary>
	/// Clearing calls OnExit on each sub-goal, so the exit runs down the whole tree.
	/// </summary>
	public virtual void OnExit()
	{
		ClearSubGoals();
	}

	/// <summary>
	/// Unlike Enable, changing the active flag triggers no callback.
	/// </summary>
	public void Active(bool active)
	{
		if (m_active != active)
		{
			m_active = active;
		}
	}

	/// <summary>
	/// The callbacks run only on an actual change, so repeated calls with the same value do
	/// nothing.
	/// </summary>
	public void Enable(bool enable)
	{
		if (m_enabled != enable)
		{
			m_enabled = enable;
			if (m_enabled)
			{
				OnEnable();
			}
			else
			{
				OnDisable();
			}
		}
	}

	/// <summary>
	/// Removal is deferred: the owner's next Update calls OnExit and then drops the goal.
	/// </summary>
	public void MarkToRemove()
	{
		m_remove = true;
	}

	public void AddSubGoal(Goal goal)
	{
		m_subGoals.Add(goal);
	}

	/// <summary>
	/// Passes m_brain, so this only works after this goal's own OnEnter has run.
	/// </summary>
	public void AddSubGoalAndActivate(Goal goal)
	{
		m_subGoals.Add(goal);
		goal.OnEnter(m_brain);
		goal.Active(true);		
	}

	public void SetSubGoal(Goal goal)
	{
		ClearSubGoals();
		AddSubGoal(goal);
	}

	public void SetSubGoalAndActivate(Goal goal)
	{
		ClearSubGoals();
		AddSubGoalAndActivate(goal);
	}

	public void RemoveSubGoal(Goal goal)
	{
		goal.OnExit();
		m_subGoals.Remove(goal);
	}

	public void ClearSubGoals()
	{
		for (int i = 0; i < m_subGoals.Count; i++)
		{
			m_subGoals[i].OnExit();
		}
		m_subGoals.Clear();
	}

	public bool HasSubGoal(Goal goal)
	{
		return m_subGoals.Contains(goal);
	}

	protected virtual void OnEnable()
	{

	}

	protected virtual void OnDisable()
	{

	}

	public virtual void OnEvent(AIGenericEvent ev)
	{
		for (int i = 0; i < m_subGoals.Count; i++)
		{
			if ( (m_subGoals[i].m_enabled) && (m_subGoals[i].m_active) )
			{
				m_subGoals[i].OnEvent(ev);
			}
		}
	}

	#endregion
}

public class GoalMoveOnPath : Goal
{
	AiWaypoint m_startWaypoint;
	private float m_speed;
	private float m_acceleration;
	private float m_arriveDist;
	private float m_stoppingDist;

	private AiWaypoint m_waypoint;
	private float m_waitTimer;

	public GoalMoveOnPath(GameObject startWaypoint, float speed, float acceleration, float arriveDist = 0.1f, float stoppingDist = 0.0f)
	{
		// The given object should carry an AiWaypoint; if it does not, GetComponent gives null and
		// OnEnter has no waypoint to move to.
		m_startWaypoint = startWaypoint.GetComponent<AiWaypoint>();
		m_speed = speed;
		m_acceleration = acceleration;
		m_arriveDist = arriveDist;
		m_stoppingDist = stoppingDist;

		m_type = eGoalType.MOVE_ON_PATH;
	}

	public override void OnEnter(Brain brain)
	{
		base.OnEnter( brain);
		SetWaypoint(m_startWaypoint);
	}

	public override void Update()
	{
		base.Update();

		// While waiting, the timer counts down by frame time. At zero the next waypoint is chosen
		// at random, and a waypoint with no Next ends the goal.
		if (m_waitTimer > 0.0f)
		{
			m_waitTimer = m_waitTimer - Time.deltaTime;
			if (m_waitTimer <= 0.0f)
			{
				AiWaypoint wp = m_waypoint.GetRandomNext();
				if (null == wp)
				{
					MarkToRemove();
				}
				else
				{
					SetWaypoint(wp);
				}
			}
		}
		else
		{
			// Arrival uses horizontal distance only. The sub-goal is created with arriveDist 0, so
			// its own dist < 0 test never passes and movement ends only through this check. For
			// example, with arriveDist 0.1, a body 0.08 units away counts as arrived.
			Vector3 dir = m_waypoint.transform.position - m_gameObject.transform.position;
			dir.y = 0.0f;
			float dist = dir.magnitude;
			if (dist < m_arriveDist)
			{
				m_waitTimer = m_waypoint.WaitTimer;
				if (m_waypoint.Jump)
				{
					m_gameObject.SendMessage("Jump");
				}
				if (m_waitTimer <= 0.0f)
				{
					AiWaypoint wp = m_waypoint.GetRandomNext();
					if (null == wp)
					{
						MarkToRemove();
					}
					else
					{
						SetWaypoint(wp);
					}
				}
				else
				{
					// A positive WaitTimer drops the move sub-goal, so no acceleration is applied
					// during the wait.
					ClearSubGoals();
				}
			}
		}
	}

	public override void OnExit()
	{
		base.OnExit();
	}


	private void SetWaypoint(AiWaypoint waypoint)
	{
		m_waypoint = waypoint;
		// Replaces any current movement with a new GoalMoveToPosition toward this waypoint and
		// enters it at once with this goal's brain.
		SetSubGoalAndActivate(new GoalMoveToPosition(m_waypoint.transform.position, m_speed, m_acceleration, 0.0f, m_stoppingDist, false, 1.0f) );
	}
}

public class GoalMoveToPosition : Goal
{
	private Vector3 m_position;
	private float m_speed;
	private float m_acceleration;
	private float m_arriveDist;
	private float m_stoppingDist;
	private bool m_canFly;
	private float m_inAirAcceleration;

	public GoalMoveToPosition(Vector3 position, float speed, float acceleration, float arriveDist = 0.1f, float stoppingDist = 0.0f, bool canFly = false, float inAirAcceleration = 1.0f)
	{
		m_position = position;
		m_speed = speed;
		m_acceleration = acceleration;
		m_arriveDist = arriveDist;
		m_stoppingDist = stoppingDist;
		m_canFly = canFly;
		m_inAirAcceleration = inAirAcceleration;

		m_type = eGoalType.MOVE_TO_POSITION;
	}

	public override void OnEnter(Brain brain)
	{
		base.OnEnter( brain);
	}

	public override void Update()
	{
		base.Update();

		Vector3 dir = m_position - m_gameObject.transform.position;
		dir.y = 0.0f;
		float dist = dir.magnitude;
		if (dist < m_arriveDist)
		{
			MarkToRemove();
		}
		else
		{
			bool onGround = true;

			if ( (m_canFly) || (onGround) )
			{
				float maxSpeed = m_speed;
				float accel = (onGround ? m_acceleration : m_inAirAcceleration);
				// Inside the stopping distance, the speed cap shrinks linearly with distance. For
				// example, speed 4, stopping distance 2 and distance 0.5 give a cap of 4 × 0.25 =
				// 1. With a stopping distance of 0 this branch never runs, so there is no division
				// by zero.
				if (dist < m_stoppingDist)
				{
					float f = dist / m_stoppingDist;
					maxSpeed = maxSpeed * f;
				}

				Vector3 dirNormalized = dir.normalized;
				// Acceleration is added to the existing velocity, then the whole velocity,
				// including its vertical part, is clamped to maxSpeed.
				m_gameObject.rigidbody.velocity += dirNormalized * accel * Time.deltaTime;

				if (m_gameObject.rigidbody.velocity.sqrMagnitude > (maxSpeed * maxSpeed) )
				{
					m_gameObject.rigidbody.velocity = m_gameObject.rigidbody.velocity.normalized * maxSpeed;
				}
			}
		}
	}

	public override void OnExit()
	{
		base.OnExit();
	}
}
}
