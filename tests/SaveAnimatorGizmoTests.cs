/*
 * Checks save-ID lookups, depth-first transform walking, animator save data and camera-node gizmo
 * drawing, each against a fresh Level. The animator tests build two animators with the same layers
 * and parameters but different values, save one and restore it onto the other, so every assertion
 * shows which values crossed over. The gizmo tests call EngineLoop.DrawGizmos with one selected
 * node and count the draw calls in the captured log.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SaveAnimatorGizmoTests
{
	[Fact]
	public void SaveIDsRestoreTheObjectAndItsComponent()
	{
		Level level = new Level();
		int id = UniqueSaveIDManager.GetUniqueSaveID(level.m_npc);
		BTEnemyCore core = null;
		GameObject obj = null;
		Serialization.RestoreVariableFromID(id, ref core);
		Serialization.RestoreGameObjectFromID(id, ref obj);
		Assert.Same(level.m_npcCore, core);
		Assert.Same(level.m_npc, obj);
		// An ID of -1 matches no object, and both restores then set the reference to null rather
		// than keep the old object.
		Serialization.RestoreVariableFromID(-1, ref core);
		Serialization.RestoreGameObjectFromID(-1, ref obj);
		Assert.Null(core);
		Assert.Null(obj);
		core = level.m_npcCore;
		obj = level.m_npc;
		// Once the object is destroyed, its ID resolves to nothing. Each restore logs one 'could
		// not restore' line and nulls its reference, which gives exactly two matches.
		Object.Destroy(level.m_npc);
		using (LogCapture capture = new LogCapture())
		{
			Serialization.RestoreVariableFromID(id, ref core);
			Serialization.RestoreGameObjectFromID(id, ref obj);
			Assert.Equal(2, Regex.Matches(capture.Text, "could not restore .* ID: " + id).Count);
		}
		Assert.Null(core);
		Assert.Null(obj);
	}

	[Fact]
	public void SaveIDManagerMissingLogsAnErrorAndGivesNull()
	{
		Level level = new Level();
		Object.Destroy(level.m_centralSystems);
		using (LogCapture capture = new LogCapture())
		{
			Assert.Null(Serialization.GetUniqueSaveIDManager());
			Assert.Contains("no GameObject found with the 'CentralSystems' tag", capture.Text);
			// A tagged object without the manager component is the second failure case, and it has
			// its own message.
			new GameObject("Bare").tag = "CentralSystems";
			Assert.Null(Serialization.GetUniqueSaveIDManager());
			Assert.Contains("no UniqueSaveIDManager component", capture.Text);
		}
	}

	[Fact]
	public void WalkTransformVisitsTheObjectThenEachDescendantDepthFirst()
	{
		Level level = new Level();
		Transform cage = level.m_cageLid.transform.parent;
		new GameObject("Hinge").transform.parent = level.m_cageLid.transform;
		new GameObject("Padlock").transform.parent = cage;
		List<string> names = new List<string>();
		cage.gameObject.WalkTransform(obj => names.Add(obj.name));
		// The order shows depth-first walking: CageLid's child Hinge comes before the cage's later
		// child Padlock.
		Assert.Equal(new[] { "Cage", "CageLid", "Hinge", "Padlock" }, names);
	}

	/// <summary>
	/// Layer 0 gets the given hash and time, and layer 1 gets hash + 1 and time - 2.25. The
	/// parameters derive from mood: mood 3 gives Speed 1.5, Sitting true and Blend 6, while mood 0
	/// gives 0, false and 0. Blend is the only parameter added with the extra true argument.
	/// </summary>
	static Animator MakeAnimator(GameObject obj, int hash, float time, int mood, bool jump)
	{
		Animator animator = obj.AddComponent<Animator>();
		animator.AddLayer(hash, time);
		animator.AddLayer(hash + 1, time - 2.25f);
		animator.AddParameter("Mood", AnimatorControllerParameterType.Int, mood);
		animator.AddParameter("Speed", AnimatorControllerParameterType.Float, mood * 0.5f);
		animator.AddParameter("Sitting", AnimatorControllerParameterType.Bool, mood > 0);
		animator.AddParameter("Blend", AnimatorControllerParameterType.Float, mood * 2.0f, true);
		animator.AddParameter("Jump", AnimatorControllerParameterType.Trigger, jump);
		return animator;
	}

	[Fact]
	public void AnimatorDataRestoresLayerStatesAndParameters()
	{
		Level level = new Level();
		string saved = Serializer.singleton.GetSerializedData<string>(new AnimatorData(MakeAnimator(level.m_npc, 10, 2.25f, 3, false)));
		AnimatorData data = Serializer.singleton.GetDeserializedData<AnimatorData, string>(saved);
		Animator animator = MakeAnimator(level.m_player, 20, 2.5f, 0, true);
		data.CreateAnimator(ref animator);
		// The target started with hash 20 and mood 0, so hash 10, Mood 3, Speed 1.5 and Sitting
		// true all come from the saved data. The saved layer-0 time of 2.25 reads back as 0.25.
		Assert.Equal(10, animator.GetCurrentAnimatorStateInfo(0).fullPathHash);
		Assert.Equal(0.25f, animator.GetCurrentAnimatorStateInfo(0).normalizedTime);
		// Layer 1 keeps the target's own hash 21. Blend keeps the target's 0 rather than the
		// source's 6, and the Jump trigger stays set as the target had it.
		Assert.Equal(21, animator.GetCurrentAnimatorStateInfo(1).fullPathHash);
		Assert.Equal(3, animator.GetInteger("Mood"));
		Assert.Equal(1.5f, animator.GetFloat("Speed"));
		Assert.True(animator.GetBool("Sitting"));
		Assert.Equal(0.0f, animator.GetFloat("Blend"));
		Assert.True(animator.GetBool("Jump"));
	}

	[Fact]
	public void AnimatorDataWithAnotherLayerCountLogsAndChangesNothing()
	{
		Level level = new Level();
		AnimatorData data = new AnimatorData(MakeAnimator(level.m_npc, 10, 0.5f, 3, false));
		Animator animator = MakeAnimator(level.m_player, 20, 0.75f, 0, true);
		// A third layer on the target makes the counts differ (2 saved vs. 3). Restore then only
		// logs and leaves hash 20 and Mood 0 untouched.
		animator.AddLayer(30, 0.5f);
		using (LogCapture capture = new LogCapture())
		{
			data.CreateAnimator(ref animator);
			Assert.Contains("count mismatch for animator save data.  Cannot restore animation. (2 vs. 3)", capture.Text);
		}
		Assert.Equal(20, animator.GetCurrentAnimatorStateInfo(0).fullPathHash);
		Assert.Equal(0, animator.GetInteger("Mood"));
	}

	static CameraMovementNode Node(float z)
	{
		GameObject obj = new GameObject("Node" + z);
		obj.transform.position = new Vector3(0, 0, z);
		return obj.AddComponent<CameraMovementNode>();
	}

	static string DrawGizmos(CameraMovementNode selected, int passes)
	{
		using (LogCapture capture = new LogCapture())
		{
			for (int i = 0; i < passes; i++)
			{
				EngineLoop.DrawGizmos(selected.gameObject);
			}
			return capture.Text;
		}
	}

	static int[] Counts(string log)
	{
		// 'DrawSphere' does not occur inside 'DrawWireSphere', so the three counts never overlap.
		return new[] { Regex.Matches(log, "DrawLine").Count, Regex.Matches(log, "DrawWireSphere").Count, Regex.Matches(log, "DrawSphere").Count };
	}

	[Fact]
	public void SelectedNodeDrawsItsChainToTheLastNode()
	{
		new Level();
		CameraMovementNode first = Node(0), second = Node(4), last = Node(6);
		first.m_nextNode = second;
		second.m_nextNode = last;
		string log = DrawGizmos(first, 1);
		// From the first of three chained nodes, one pass draws 5 lines, 2 wire spheres and 3
		// solid spheres. The red line runs from the last node at z 6 to z 8.
		Assert.Equal(new[] { 5, 2, 3 }, Counts(log));
		Assert.Contains("DrawWireSphere (0.00, 0.00, 3.70) 0.1 RGBA(0, 1, 1, 1)", log);
		Assert.Contains("DrawLine (0.00, 0.00, 6.00) (0.00, 0.00, 8.00) RGBA(1, 0, 0, 1)", log);
		// Selecting the last node alone draws one line, one solid sphere and no wire sphere.
		Assert.Equal(new[] { 1, 0, 1 }, Counts(DrawGizmos(last, 1)));
	}

	[Fact]
	public void ChainThatLoopsBackDrawsEachNodeOncePerPass()
	{
		new Level();
		CameraMovementNode first = Node(0), second = Node(4), last = Node(6);
		first.m_nextNode = second;
		second.m_nextNode = last;
		last.m_nextNode = first;
		// With the last node pointing back to the first, two passes give exactly twice 6 lines, 3
		// wire spheres and 3 spheres. The walk therefore stops at the loop instead of running on.
		Assert.Equal(new[] { 12, 6, 6 }, Counts(DrawGizmos(second, 2)));
	}
}
