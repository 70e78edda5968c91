/*
 * Stores a painted grid of block cells and turns it into one combined mesh when loaded.
 * Serialization writes the grid bounds, then the count of cells with a value above 1, then every
 * cell byte row by row. Deserialization reads the same layout and places a random mesh variant of
 * the matching midground block at the centre of each such cell, then combines them all.
 */
using System;
using System.IO;
using UnityEngine;
public class PaintedBlockObject : SaveableObject
{
    public BlockCollection blocks;
    public BlockCollider colliderPrefab;
    public RampCollider rampColliderPrefab;
    [HideInInspector, SerializeField]
    protected byte[] _grid;
    [HideInInspector, SerializeField]
    protected int _left;
    [HideInInspector, SerializeField]
    protected int _bottom;
    [HideInInspector, SerializeField]
    protected int _right = 1;
    [HideInInspector, SerializeField]
    protected int _top = 1;
    protected MeshFilter _filter;
    protected int width
    {
        get
        {
            return this._right - this._left;
        }
    }
    protected int height
    {
        get
        {
            return this._top - this._bottom;
        }
    }
    protected Vector3 center
    {
        get
        {
            // The centre of the bounds; left -2, right 2, bottom 0 and top 3 give (0, 1.5, 0).
            return new Vector3(this._left + this.width * 0.5f, this._top - this.height * 0.5f, 0f);
        }
    }
    protected override void Awake()
    {
        base.Awake();
        this._filter = base.GetComponent<MeshFilter>();
    }
    public override void SerializeData(BinaryWriter writer)
    {
        base.SerializeData(writer);
        // An empty grid writes four zero bytes, which read back as bounds of -128 and so give zero
        // width and zero cells, followed by a count of 0.
        if (this._grid == null || this._grid.Length == 0)
        {
            writer.Write((sbyte)0);
            writer.Write((sbyte)0);
            writer.Write((sbyte)0);
            writer.Write((sbyte)0);
            Debug.Log("no grid on painted blocks!");
            writer.Write((ushort)0);
            return;
        }
        // Each bound is stored as one byte offset by 128, so it must lie in -128..127; for
        // example, -5 is written as 123.
        writer.Write((byte)(this._left + 128));
        writer.Write((byte)(this._right + 128));
        writer.Write((byte)(this._top + 128));
        writer.Write((byte)(this._bottom + 128));
        ushort count = 0;
        for (int i = 0; i < this._grid.Length; i++)
        {
            if (this._grid[i] > 1)
            {
                count += 1;
            }
        }
        writer.Write(count);
        for (int j = 0; j < this._grid.Length; j++)
        {
            writer.Write(this._grid[j]);
        }
    }
    public override void DeserializeData(ByteReader reader, byte version, Matrix4x4 levelMatrix)
    {
        base.DeserializeData(reader, version, levelMatrix);
        this._left = (int)(reader.ReadByte() - 128);
        this._right = (int)(reader.ReadByte() - 128);
        this._top = (int)(reader.ReadByte() - 128);
        this._bottom = (int)(reader.ReadByte() - 128);
        int count = (int)reader.ReadUInt16();
        Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);
        DirectionalBlock[] blocks = this.blocks.midground.blocks;
        int cellCount = this.width * this.height;
        // The combine array is sized from the saved count, which has to equal the number of cells
        // above 1 that follow.
        CombineInstance[] combine = new CombineInstance[count];
        int width = this.width;
        int combineIndex = 0;
        for (int i = 0; i < cellCount; i++)
        {
            byte cell = reader.ReadByte();
            if (cell > 1)
            {
                CombineInstance combineInstance = default(CombineInstance);

                // Cells are row-major from the top row. With left -2, top 3 and width 4, cell 5 is
                // row 1, column 1, and it is placed at x = -1 + 0.5 and y = 3 - 1 - 1 + 0.5, which
                // is (-0.5, 1.5).
                int row = i / width;
                int column = i - row * width;
                column += this._left;
                row = this._top - row - 1;
                matrix.SetColumn(3, new Vector4((float)column + 0.5f, (float)row + 0.5f, 0f, 0f));
                // A value v uses block v - 1 and a random one of its meshes, so the look can
                // differ on each load.
                combineInstance.mesh = blocks[(int)(cell - 1)].meshes[UnityEngine.Random.Range(0, blocks[(int)(cell - 1)].meshes.Length)];
                combineInstance.subMeshIndex = 0;
                combineInstance.transform = matrix;
                combine[combineIndex] = combineInstance;
                combineIndex++;
            }
        }
        Mesh mesh = new Mesh();
        mesh.CombineMeshes(combine, true, true);
        this._filter.sharedMesh = mesh;
    }
}
