using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// J18: banked artifact pieces collect into the tower's artifact and complete it.
/// </summary>
public class ArtifactTests
{
	[Fact]
	public void BankedPiecesCollectIntoTheTowersArtifactAndCompleteIt()
	{
		TestEngine.Fresh();
		ProgressTests.StartProgress();
		GoKitLite.init();
		GameState.currentWorld = ProgressKeeper.worldRegistry[1];
		TowerData tower = GameState.currentWorld[0];
		GameState.currentTower = tower;
		UIArtifactBank bank = new GameObject("UIArtifactBank").AddComponent<UIArtifactBank>();
		bank.display = SceneParts.TextWidget(null, "display", Vector3.zero);

		List<string> ids = new List<string>(tower.artifacts.Keys);
		for (int i = 0; i < ids.Count; i++)
		{
			ArtifactPiece piece = EngineHost.CreatePrefab("piece").AddComponent<ArtifactPiece>();
			piece.SetId(ids[i]);
			bank.BankPiece(piece);
			Assert.Equal(i + 1, tower.collectedArtifactPieces);
			Assert.Equal(i + 1 == ids.Count, tower.artifactCompleted);
		}
		Assert.Equal(TowerCompletionData.artifactPieceCount + "/" + TowerCompletionData.artifactPieceCount, bank.display.textMesh.text);
		Assert.Equal(1, ProgressKeeper.worldRegistry[1].CollectedArtifacts());

		// The map shows the tower's artifact from its data.
		Artifact artifact = Object.Instantiate(tower.artifact) as Artifact;
		artifact.towerData = tower;
		Assert.True(artifact.complete);
		Assert.True(artifact.finished.activeSelf);
	}
}
