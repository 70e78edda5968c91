/// <summary>
/// Constant sizes for normal, bonus and tutorial levels, in world units and in grid cells. Buffered
/// sizes add a border of blockGridWidthBuffer (20) on each side horizontally and
/// blockGridHeightBuffer (10) vertically. A 120 by 30 level becomes 160 by 50, the 121 by 30 block
/// grid becomes 161 by 50, and a 30 by 30 tutorial becomes 70 by 50. Grid widths are one more than
/// world widths (121 for 120, 31 for 30), while heights match. GameState centres level bounds using
/// the half sizes.
/// </summary>
public class GridSpecs
{
    // often adding and subtracting 10, because the blocks being colider are added without the surrounding rows and columns

    // level sizes are for normal and difficult
    public const int blockGridWidthBuffer = 20;
    public const int blockGridHeightBuffer = 10;

    public const float levelWidth = 120f;
    public const float levelWidth_Half = levelWidth * 0.5f;
    public const float levelHeight = 30f;
    public const float levelHeight_Half = levelHeight * 0.5f;

    public const float bufferedLevelWidth = levelWidth + blockGridWidthBuffer * 2;
    public const float bufferedLevelHeight = levelHeight + blockGridHeightBuffer * 2;

    public const int blockGridWidth = 121;
    public const int blockGridHeight = 30;

    public const int bufferedBlockGridWidth = blockGridWidth + blockGridWidthBuffer * 2;
    public const int bufferedBlockGridHeight = blockGridHeight + blockGridHeightBuffer * 2;

    // bonus levels
    public const float bonusWidth = 20f;
    public const float bonusHeight = 10f;

    public const float bonusWidth_Half = bonusWidth * 0.5f;
    public const float bonusHeight_Half = bonusHeight * 0.5f;
    public const float bonusHeightBuffer = 2f;

    public const float bufferedBonusHeight = bonusHeight + bonusHeightBuffer;

    // tutorial levels
    public const float tutorialWidth = 30f;
    public const float tutorialWidth_Half = tutorialWidth * 0.5f;
    public const float tutorialHeight = 30f;
    public const float tutorialHeight_Half = tutorialHeight * 0.5f;

    public const float bufferedTutorialWidth = tutorialWidth + blockGridWidthBuffer * 2;
    public const float bufferedTutorialHeight = tutorialHeight + blockGridHeightBuffer * 2;

    public const int tutorialGridWidth = 31;
    public const int tutorialGridHeight = 30;

    public const int bufferedTutorialGridWidth = tutorialGridWidth + blockGridWidthBuffer * 2;
    public const int bufferedTutorialGridHeight = tutorialGridHeight + blockGridHeightBuffer * 2;
}
