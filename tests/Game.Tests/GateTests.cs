using UnityEngine;
using Xunit;

/// <summary>
/// J11: a map gate opens with enough artifacts or when its store item is bought, and not otherwise.
/// </summary>
public class GateTests
{
	[Fact]
	public void AGateOpensWithEnoughArtifactsOrWhenBoughtAndIsRefusedOtherwise()
	{
		TestEngine.Fresh();
		ProgressTests.StartProgress();
		UIMapGate byArtifacts = Gate("gate_0", 1);
		UIMapGate byPurchase = Gate("gate_1", 8);
		Assert.False(ProgressKeeper.SetGateStatus(byArtifacts, 2));
		Assert.Equal(0, ProgressKeeper.GetGateStatus("gate_0"));

		// A passed tower without an artifact of its own counts as one artifact of its world.
		ProgressKeeper.worldRegistry[1][1].SetDeaths(0);
		Assert.True(ProgressKeeper.SetGateStatus(byArtifacts, 2));
		Assert.Equal(2, ProgressKeeper.GetGateStatus("gate_0"));
		Assert.False(ProgressKeeper.SetGateStatus(byPurchase, 2));

		EngineHost.Frames(21);
		GoogleIAB.approveNextPurchase();
		GRInAppPurchase.items["GATE_0"].Purchase();
		Assert.True(ProgressKeeper.SetGateStatus(byPurchase, 2));
		Assert.Equal(2, ProgressKeeper.GetGateStatus("gate_1"));
	}

	/// <summary>
	/// A gate as the map scene holds it, with the fields SetGateStatus reads.
	/// </summary>
	static UIMapGate Gate(string id, int artifacts)
	{
		UIMapGate gate = EngineHost.CreatePrefab(id).AddComponent<UIMapGate>();
		gate.id = id;
		gate.iapId = "GATE_0";
		gate.worldIndex = 1;
		gate.artifacts = artifacts;
		return gate;
	}
}
