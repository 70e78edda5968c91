/*
 * Breakable platform built from one pooled block per grid tile; when destroyed, it splits into a
 * few physics segments that fly off. Setup lays out the tiles and sizes and enables the collider.
 * Destroy places segment parents along the width, moves each tile under the segment that covers
 * its column, and spawns the optional wave and particle effects. It then disables the collider, so
 * a second Destroy returns early. OnFree frees every tile and segment and clears both lists so the
 * platform can be reused.
 */
using UnityEngine;

public class DestructiblePlatform : DestructibleObject
{
    public const int minSegments = 2;
    public const int maxSegments = 6;
    public const int segmentLength = 4;

    public DestructibleBlockParent blockParent;
    public DestructibleBlock block;

    public Shockwave destructibleWave;
    public RecycleableParticle destructEffect;

    /// <summary>
    /// Tiles in the order CreateBlocks adds them: column by column, top to bottom within each
    /// column, so index i lies in column i / _height.
    /// </summary>
    protected GRList<DestructibleBlock>       _blocks;
    protected GRList<DestructibleBlockParent> _parents;

    protected override void Awake()
    {
        blockParent.CreateRecycler(10, true);
        block.CreateRecycler(10, true);

        _blocks  = new GRList<DestructibleBlock>(15);
        _parents = new GRList<DestructibleBlockParent>(6);

        destructibleWave.CreateRecycler(2, false);
        destructEffect.CreateRecycler(5, false);

        base.Awake();
    }

    void OnDestroy()
    {
        blockParent.DestroyRecycler();
        block.DestroyRecycler();

        destructibleWave.DestroyRecycler();
        destructEffect.DestroyRecycler();
    }

    public override void OnFree()
    {
        base.OnFree();

        for (int i = 0;i < _blocks.count;i++)
        {
            _blocks[i].Free();
        }
        for (int i = 0;i < _parents.count;i++)
        {
            _parents[i].Free();
        }

        _blocks.Clear();
        _parents.Clear();
    }

    public override void Destroy(Vector3 position, Vector3 velocity)
    {
        if (!_collider.enabled)
            return;

        // The first segment takes the remainder of the division. Width 14 gives 14 / 4 = 3
        // segments of 14 / 3 = 4 tiles, with a first segment of 14 - 2 * 4 = 6. Width 30 clamps to
        // 6 segments of 5 tiles, with a first segment of 5.
        int segments = Mathf.Clamp(_width / segmentLength, minSegments, maxSegments);
        int segmentWidth  = _width / segments;
        int remainingTile = _width - (segments - 1) * segmentWidth;

        // break out some blocks into parents
        Matrix4x4 matrix = GetMatrixForAnchor();
        // The first segment's centre is the platform's left edge plus half the remainder width,
        // mapped through the anchor matrix and then into world space.
        Vector3 pos = _transform.TransformPoint(matrix.MultiplyPoint(new Vector3(-_width * 0.5f + remainingTile * 0.5f, 0f, 0f)));
        DestructibleBlockParent parent = blockParent.GetNext(pos, Quaternion.identity) as DestructibleBlockParent;
        parent.Setup(remainingTile, _height, position, velocity);
        _parents.Add(parent);

        // pos is already in world space, so the remaining segment centres are stepped along world
        // x at segmentWidth spacing.
        pos.x += remainingTile * 0.5f + segmentWidth * 0.5f;

        for (int i = 1; i < segments; i++)
        {
            DestructibleBlockParent p = blockParent.GetNext(pos, Quaternion.identity) as DestructibleBlockParent;
            p.Setup(segmentWidth, _height, position, velocity);
            _parents.Add(p);

            pos.x += segmentWidth;
        }

        // divide blocks into new parents
        for (int i = 0;i < _blocks.count;i++)
        {
            // Columns before remainingTile go to the first segment, and later ones go to 1 +
            // (column - remainingTile) / segmentWidth. With remainder 6 and width 4, column 9 goes
            // to segment 1 and column 10 to segment 2.
            int column = i / _height;
            int index = 0;
            if (column >= remainingTile)
            {
                index = (column - remainingTile) / segmentWidth + 1;
            }

            _blocks[i].SetParent(_parents[index].transform);
        }

        if (AdventureBeaksQuality.waterDistortion)
        {
            destructibleWave.GetNext(position + new Vector3(0f, 0f, -5f), Quaternion.identity);
        }

        if (AdventureBeaksQuality.particles)
        {
            for (int i = 0;i < segments;i++)
            {
                // Two effects per segment, at its left and right edges half a unit up, parented to
                // the segment so they travel with it.
                float tileWidth = (i == 0) ? remainingTile : segmentWidth;
                destructEffect.GetNext(_parents[i].transform, new Vector3(-tileWidth * 0.5f, 0.5f, 0f), Quaternion.identity);
                destructEffect.GetNext(_parents[i].transform, new Vector3(tileWidth * 0.5f, 0.5f, 0f), Quaternion.identity);
            }
        }

        // This disabled collider is what the check at the top of Destroy tests, until Setup
        // enables it again.
        _collider.enabled = false;
        
        SFXManager.PlaySound("break_platform", false, 0f, 0f, true);
    }

    protected override void Setup()
    {
        CreateBlocks();

        Matrix4x4 needsAdjust = GetMatrixForAnchor();

        _collider.enabled = true;
        // The collider centre is the anchor matrix applied to the origin, matching the offset used
        // for the tiles.
        _collider.center = needsAdjust.MultiplyPoint(Vector3.zero);

        // smallCollision shrinks the box by half a unit in both width and height.
        _collider.size = (smallCollision) ? new Vector3(_width - 0.5f, _height - 0.5f, 1f) : new Vector3(_width, _height, 1f);
    }

    public virtual void CreateBlocks()
    {
        // Centre of the top-left tile, half a unit in from the left and top edges. x grows right
        // and y grows down per tile, with zOffset added in z, before the anchor matrix is applied.
        Vector4 startPos = new Vector4(-_width * 0.5f + 0.5f, _height * 0.5f - 0.5f, 0f, 0f);
        Matrix4x4 matrix = GetMatrixForAnchor();

        for (int x = 0;x < _width;x++)
        {
            for (int y = 0;y < _height;y++)
            {
                DestructibleBlock block = this.block.GetNext(_transform, matrix.MultiplyPoint(startPos + new Vector4(x, -y, zOffset, 0f)), Quaternion.identity) as DestructibleBlock;
                block.SetMesh(GetMeshForPosition(x, y));
                _blocks.Add(block);
            }
        }
    }
}
