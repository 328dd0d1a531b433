/*
 * Runs a flat list of Goal objects on a GameObject. Each frame, goals marked for removal get
 * OnExit and are dropped, enabled goals that are not yet active are entered, and active goals are
 * updated. Events sent to the brain go only to goals that are both enabled and active, and each
 * goal passes them on to its sub-goals. The Set and Clear methods call OnExit on every current
 * goal before emptying the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GalraTix
{
/// <summary>
/// Payload for OnEvent. Only the name is set by the constructor; the data fields stay empty or zero
/// unless the sender fills them.
/// </summary>
public class AIGenericEvent
{
	public string eventName = "";
	public string dataStr = "";
	public float dataFloat;
	public int dataInt;
	public Vector3 dataVector;

	public AIGenericEvent(string name) 
	{
		eventName = name;
	}
}

[AddComponentMenu("GalraTix/Ai/Brain")]
public class Brain : MonoBehaviour {

	private List<Goal> m_goals = new List<Goal>();

	#region Unity callbacks

	// Use this for initialization
	void Awake () {
	}

	void Start()
	{
	}

	// Update is called once per frame
	void Update () {

		// Removal decrements i so the goal that moves into slot i is not skipped. A newly entered
		// goal gets no Update until the next frame.
		for (int i = 0; i < m_goals.Count; i++)
		{
			if (true == m_goals[i].m_remove)
			{
				m_goals[i].OnExit();
				m_goals.RemoveAt(i);
				i--;
			}
			else
			{
				if (true == m_goals[i].m_enabled)
				{
					if (false == m_goals[i].m_active)
					{
						m_goals[i].OnEnter(this);
						m_goals[i].Active(true);
					}
					else
					{
						m_goals[i].Update();
					}
				}
			}
		}

	}

	void OnDestroy()
	{
	}

	#endregion


	#region Public methods
	
	public void SetGoal(Goal goal)
	{
		ClearGoals();
		AddGoal(goal);
	}

	public void SetGoalAndActivate(Goal goal)
	{
		ClearGoals();
		AddGoalAndActivate(goal);
	}

	public void AddGoal(Goal goal)
	{
		m_goals.Add(goal);
	}

	/// <summary>
	/// Unlike AddGoal, this enters the goal at once, so it receives Update from the next Brain
	/// Update instead of spending a frame on OnEnter.
	/// </summary>
	public void AddGoalAndActivate(Goal goal)
	{
		m_goals.Add(goal);
		goal.OnEnter(this);
		goal.Active(true);
	}

	public void RemoveGoal(Goal goal)
	{
		goal.OnExit();
		m_goals.Remove(goal);
	}

	public void ClearGoals()
	{
		for (int i = 0; i < m_goals.Count; i++)
		{
			m_goals[i].OnExit();
		}
		m_goals.Clear();
	}

	public bool HasGoal(Goal goal)
	{
		return m_goals.Contains(goal);
	}

	public bool HasGoal(eGoalType goalType)
	{
		bool found = false;
		for (int i = 0; i < m_goals.Count; i++)
		{
			if (m_goals[i].m_type == goalType)
			{
				found = true;
				break;
			}
		}
		return found;
	}

	public bool IsGoalActive(eGoalType goalType)
	{
		for (int i = 0; i < m_goals.Count; i++)
		{
			if (m_goals[i].m_type == goalType)
			{
				return true;
			}
		}
		return false;
	}

	public Goal GetGoalByType(eGoalType goalType)
	{
		for (int i = 0; i < m_goals.Count; i++)
		{
			if (m_goals[i].m_type == goalType)
			{
				return m_goals[i];
			}
		}
		return null;
	}

	public bool HasGoals()
	{
		return m_goals.Count > 0;
	}

	/// <summary>
	/// Goals that are disabled or not yet entered miss the event; it is not queued for them.
	/// </summary>
	protected void SendEventToGoals(AIGenericEvent ev)
	{
		for (int i = 0; i < m_goals.Count; i++)
		{
			if ( (m_goals[i].m_enabled) && (m_goals[i].m_active) )
			{
				m_goals[i].OnEvent( ev);
			}
		}
	}

	public virtual void OnEvent(AIGenericEvent ev)
	{
		SendEventToGoals(ev);
	}
	
	#endregion

}
}
