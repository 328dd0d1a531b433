using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene with the cheats off.
/// </summary>
public abstract class SceneTest
{
	protected SceneTest()
	{
		EngineHost.Clear();
		GlobalManager.FLY_ON = false;
		GlobalManager.DOUBLE_SPEED = false;
	}
}
