/*
 * Static store of the run's state: selected world and tower, level bounds, water heights, lives,
 * powerups and per-tower flags. Restart zeroes the per-level values and puts the water at -1000,
 * SetLevelData fills in the bounds, and KillPenguin tracks lives. The two position queries map a
 * world position to a cell of blockInfoField and test a bit flag there.
 */
using UnityEngine;

public class GameState
{
    public static WorldData currentWorld;
    public static TowerData currentTower;
    public static bool showCustomizer;

    public static int   index;
    public static float time;
    public static Vector3 position;

    public static string levelName { get; protected set; }
    public static float levelStart { get; protected set; }
    public static float levelEnd { get; protected set; }
    public static float levelTop { get; protected set; }
    public static float levelBottom { get; protected set; }
    public static float levelWidth { get; protected set; }
    public static float levelHeight { get; protected set; }
    public static float levelLength { get; protected set; }  // length of every block

    public static float waterHeight { get; protected set; }
    public static float previousWaterHeight { get; protected set; }

    public static int penguinCount { get; protected set; }
    public static int deathCount { get; protected set; }

    public static bool powerBeak { get; protected set; }
    public static bool artifactRadar { get; protected set; }
    public static bool coinMagnet { get; protected set; }

    public static bool towerFinished;
    public static int  killedEnemies;
    public static bool touchedWater;
    public static bool enemiesInvincible;
    public static bool collectedMcGuffin;
    public static bool usedVideoContinue;

    /// <summary>
    /// Per-cell flags indexed [x, y], with y counting down from the top; WATER_MASK and
    /// FOREGROUND_MASK are its bits.
    /// </summary>
    public static byte[,] blockInfoField;
    public static Texture2D mapTexture;

    public const int WATER_MASK = 0x1;
    public const int FOREGROUND_MASK = 0x2;

    public static void StartLevel(int count)
    {
        penguinCount = count;
    }

    public static void SetPowerups(bool beak, bool radar, bool magnet)
    {
        powerBeak = beak;
        artifactRadar = radar;
        coinMagnet = magnet;

        // Each enabled powerup also calls the matching ProgressKeeper use method.
        if (magnet)
        {
            ProgressKeeper.UseCoinMagnet();
        }
        if (beak)
        {
            ProgressKeeper.UsePowerBeak();
        }
        if (radar)
        {
            ProgressKeeper.UseArtifactRadar();
        }
    }

    public static bool KillPenguin()
    {
        // Challenge towers don't spend penguins, so only deathCount rises there. The return value
        // says whether any penguins remain.
        if (!currentTower.isChallenge)
        {
            penguinCount--;
        }

        deathCount++;

        return penguinCount > 0;
    }

    public static void Restart()
    {
        // penguinCount and the selected world and tower are not touched here.
        levelStart = 0f;
        levelEnd = 0f;
        levelTop = 0f;
        levelBottom = 0f;
        levelLength = 0f;
        levelWidth = 0f;
        levelHeight = 0f;

        // -1000 places the water far below the level bounds until SetLevelData gives a height.
        waterHeight = -1000f;
        previousWaterHeight = -1000f;

        deathCount = 0;

        towerFinished = false;
        killedEnemies = 0;
        touchedWater = false;
        enemiesInvincible = false;
        collectedMcGuffin = false;

        usedVideoContinue = false;

        powerBeak = false;
        artifactRadar = false;
        coinMagnet = false;

        index = 0;
    }

    public static void SetLevelData(float center, float water, bool tutorial)
    {
        // Builds bounds around a centre x. A normal level has half width 60, giving start center -
        // 60 and end center + 60, with top 15 + 4 = 19 and bottom -15 - 2 = -17.
        float width  = (tutorial) ? GridSpecs.tutorialWidth_Half : GridSpecs.levelWidth_Half;
        float height = (tutorial) ? GridSpecs.tutorialHeight_Half : GridSpecs.levelHeight_Half;

        SetLevelData(center - width, center + width, 
                     height + 4f, -height - GridSpecs.bonusHeightBuffer, water);
    }

    public static void SetLevelData(float start, float end, float top, float bottom, float water)
    {
        levelStart = start;
        levelEnd = end;
        levelTop = top;
        levelBottom = bottom;

        levelWidth  = levelEnd - levelStart;
        levelHeight = levelTop - levelBottom;
        // A tenth of the width, so 12 for a 120-wide level.
        levelLength = levelWidth / 10f;

        // The old height is kept in previousWaterHeight before it is replaced.
        previousWaterHeight = waterHeight;
        waterHeight = water;
    }

    public static bool ForegroundAtPosition(Vector3 position)
    {
        if (blockInfoField == null)
            return false;

        // x is shifted by half the buffered width (80) plus 0.5, and y is measured down from half
        // the buffered height (25). Position (0, 0) maps to cell (80, 25), and (-80.5, 25) maps to
        // (0, 0).
        int x = Mathf.FloorToInt(position.x + GridSpecs.bufferedLevelWidth * 0.5f + 0.5f);
        int y = Mathf.FloorToInt(GridSpecs.bufferedLevelHeight * 0.5f - position.y);

        // A position outside the field counts as having no foreground.
        if (x < 0 || y < 0 ||
            x >= blockInfoField.GetLength(0) ||
            y >= blockInfoField.GetLength(1))
        {
            return false;
        }

        return (blockInfoField[x, y] & FOREGROUND_MASK) == FOREGROUND_MASK;
    }

    public static bool WaterAtPosition(Vector3 position)
    {
        if (blockInfoField == null)
            return false;

        // Same mapping and bounds rule as ForegroundAtPosition, testing the water bit instead.
        int x = Mathf.FloorToInt(position.x + GridSpecs.bufferedLevelWidth * 0.5f + 0.5f);
        int y = Mathf.FloorToInt(GridSpecs.bufferedLevelHeight * 0.5f - position.y);

        if (x < 0 || y < 0 ||
            x >= blockInfoField.GetLength(0) ||
            y >= blockInfoField.GetLength(1))
        {
            return false;
        }

        return (blockInfoField[x, y] & WATER_MASK) == WATER_MASK;
    }
}
