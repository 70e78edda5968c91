using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// J18: the pieces that Arctic_0 ships are collected by playing it and counted on the tower; banked
/// pieces collect into the tower's artifact and complete it.
/// </summary>
public class ArtifactTests
{
	[Fact]
	public void PlayedAndBankedPiecesCollectIntoTheTowersArtifactAndCompleteIt()
	{
		GameScene.Launch();
		GameScene s = GameplayTests.Start();
		TowerData tower = GameState.currentTower;
		List<string> ids = new List<string>(tower.artifacts.Keys);
		Assert.True(GameScene.RunUntil(() => GameState.index == 1, 15f));
		Assert.True(GameScene.RunUntil(() => tower.collectedArtifactPieces == 4, 2f));
		Assert.True(tower.GetArtifactPieceCollected(ids[0]));
		Assert.False(tower.GetArtifactPieceCollected(ids[4]));
		Assert.True(s.player.alive);

		UIArtifactBank bank = UIArtifactBank.instance;
		for (int i = 4; i < ids.Count; i++)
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
