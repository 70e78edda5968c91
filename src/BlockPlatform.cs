/*
 * Builds one platform mesh by merging randomly picked pieces from the serialized mesh arrays with
 * CombineMeshes. GetMesh chooses the layout from _height: height 1 is a single row of 1x1 pieces,
 * height 2 a single row of 1x2 pieces, and any other height a grid of two-unit tiles built by
 * GetMeshBig and GetBigMeshForPosition. Each piece's transform is a translation matrix multiplied
 * by the shared matrix from GetMatrixForAnchor, so every piece gets the same anchor offset. The
 * width setter only accepts widths that these layouts can fill.
 */
using UnityEngine;

public class BlockPlatform : BlockObject
{
    public Mesh[] right1x2;
    public Mesh[] bottom2x1;
    public Mesh[] topRight1x2;
    public Mesh[] bottomLeft2x1;
    public Mesh[] bottomRight1x2;
    public Mesh[] bottomRight2x1;
    public Mesh[] bottomRight1x1;
    public Mesh[] leftSide1x2;
    public Mesh[] middle1x2;
    public Mesh[] rightSide1x2;
    public Mesh[] leftSide1x1;
    public Mesh[] middle1x1;
    public Mesh[] rightSide1x1;
    /// <summary>
    /// The setter ignores widths below 2 instead of clamping them, so assigning 1 leaves _width
    /// unchanged. Once _height is 3 or more, a width of 2 is ignored as well.
    /// </summary>
    public override byte width
    {
        get
        {
            return _width;
        }
        set
        {
            byte t = (byte)Mathf.Max(value, 1);

            if (t < 2)
                return;

            if (_height >= 3 && t < 3)
                return;

            _width = t;
            return;
        }
    }

    /// <summary>
    /// Heights 1 and 2 get single-row strips. Every other value goes to the tiled builder.
    /// </summary>
    public override Mesh GetMesh()
    {
        if (_height == 1)
            return GetMesh1x1();

        if (_height == 2)
            return GetMesh1x2();

        return GetMeshBig();
            
    }
    protected virtual Mesh GetMesh1x1()
    {
        CombineInstance[] combines = new CombineInstance[_width];

        // This is the centre of the first one-unit column, and each later column is one unit to
        // the right. For width 4 the columns sit at -1.5, -0.5, 0.5 and 1.5, which centres the
        // strip on x = 0.
        Vector4 startPosition = new Vector4((float)-_width * 0.5f + 0.5f, 0f, zOffset, 0f);
        Matrix4x4 anchor = GetMatrixForAnchor();
        // The first three columns stay as unit axes, so only the translation in column 3 changes
        // from piece to piece.
        Matrix4x4 view = new Matrix4x4();
        view.SetColumn(0, Vector3.right);
        view.SetColumn(1, Vector3.up);
        view.SetColumn(2, Vector3.forward);

        for (int x = 0; x < _width; x++)
        {
            view.SetColumn(3, startPosition + new Vector4(x, 0, 0, 0));
            CombineInstance combine = new CombineInstance();

            // The first column takes a left-side piece, the last column a right-side piece and the
            // rest middle pieces. With width 2 there are no middle pieces.
            if (x == 0)
                combine.mesh = leftSide1x1[Random.Range(0, leftSide1x1.Length)];
            else if (x == _width - 1)
                combine.mesh = rightSide1x1[Random.Range(0, rightSide1x1.Length)];
            else
                combine.mesh = middle1x1[Random.Range(0, middle1x1.Length)];

            combine.subMeshIndex = 0;
            combine.transform = view * anchor;

            combines[x] = combine;
        }

        Mesh mesh = new Mesh();
        // The first true merges all pieces into a single submesh. The second true applies each
        // CombineInstance transform.
        mesh.CombineMeshes(combines, true, true);
        return mesh;
    }

    protected virtual Mesh GetMesh1x2()
    {
        // Same layout as GetMesh1x1, but the pieces come from the 1x2 arrays.
        CombineInstance[] combines = new CombineInstance[_width];

        Vector4 startPosition = new Vector4(-_width * 0.5f + 0.5f, 0f, zOffset, 0f);
        Matrix4x4 anchor = GetMatrixForAnchor();
        Matrix4x4 view = new Matrix4x4();
        view.SetColumn(0, Vector3.right);
        view.SetColumn(1, Vector3.up);
        view.SetColumn(2, Vector3.forward);

        for (int x = 0; x < _width; x++)
        {
            view.SetColumn(3, startPosition + new Vector4(x, 0, 0, 0));
            CombineInstance combine = new CombineInstance();

            if (x == 0)
                combine.mesh = leftSide1x2[Random.Range(0, leftSide1x2.Length)];
            else if (x == _width - 1)
                combine.mesh = rightSide1x2[Random.Range(0, rightSide1x2.Length)];
            else
                combine.mesh = middle1x2[Random.Range(0, middle1x2.Length)];

            combine.subMeshIndex = 0;
            combine.transform = view * anchor;

            combines[x] = combine;
        }

        Mesh mesh = new Mesh();
        mesh.CombineMeshes(combines, true, true);
        return mesh;
    }

    protected virtual Mesh GetMeshBig()
    {
        // Tiles are two units square, so the counts round up. For example, width 5 and height 3
        // give 3 columns and 2 rows.
        int xCount = Mathf.CeilToInt(_width * 0.5f);
        int yCount = Mathf.CeilToInt(_height * 0.5f);
        CombineInstance[] combines = new CombineInstance[xCount * yCount];

        // Starts at the centre of the top-left two-by-two tile: x = -width/2 + 1 and y = height/2
        // - 1.
        Vector4 startPosition = new Vector4(-_width * 0.5f + 1, _height * 0.5f - 1f, zOffset, 0f);
        Matrix4x4 anchor = GetMatrixForAnchor();
        Matrix4x4 view = new Matrix4x4();
        view.SetColumn(0, Vector3.right);
        view.SetColumn(1, Vector3.up);
        view.SetColumn(2, Vector3.forward);
        bool oddW = (_width % 2 != 0);
        bool oddH = (_height % 2 != 0);

        
        for (int x = 0; x < xCount; x++)
        {
            // Every column starts again from the top row.
            startPosition.y = _height * 0.5f - 1f;

            for (int y = 0; y < yCount; y++)
            {
                view.SetColumn(3, startPosition);
                CombineInstance combine = new CombineInstance();
                combine.mesh = GetBigMeshForPosition(x, y, xCount, yCount, oddW, oddH);
                combine.subMeshIndex = 0;
                combine.transform = view * anchor;

                // Column-major order, so the tile at column x and row y is stored at x * yCount +
                // y.
                combines[x * yCount + y] = combine;

                // Before the last row of an odd height, the step is 1.5 instead of 2. For height
                // 3, the rows sit at y = 0.5 and -1.0.
                if (y == yCount - 2 && oddH)
                    startPosition.y -= 1.5f;
                else
                    startPosition.y -= 2f;
            }

            // Odd widths work the same way on x. For width 5, the columns sit at -1.5, 0.5 and
            // 2.0.
            if (x == xCount - 2 && oddW)
                startPosition.x += 1.5f;
            else
                startPosition.x += 2f;
        }

        Mesh mesh = new Mesh();
        mesh.CombineMeshes(combines, true, true);
        return mesh;
    }

    /// <summary>
    /// Here w and h are the tile counts, not the block size. The first column, the inner columns
    /// and the last column each pick a top, side or bottom piece by row. An odd height switches the
    /// bottom row to the bottomLeft2x1, bottom2x1 or bottomRight2x1 arrays. An odd width switches
    /// the last column to the topRight1x2, right1x2, bottomRight1x2 or bottomRight1x1 arrays.
    /// </summary>
    protected virtual Mesh GetBigMeshForPosition(int x, int y, int w, int h, bool oddW, bool oddH)
    {
        if (x == 0)
        {
            if (y == 0)
                return topLeft[Random.Range(0, topLeft.Length)];
            else if (y < h - 1)
                return left[Random.Range(0, left.Length)];
            else if (oddH)
                return bottomLeft2x1[Random.Range(0, bottomLeft2x1.Length)];
            else
                return bottomLeft[Random.Range(0, bottomLeft.Length)];
        }
        else if (x < w - 1)
        {
            if (y == 0)
                return top[Random.Range(0, top.Length)];
            else if (y < h - 1)
                return center[Random.Range(0, center.Length)];
            else if (oddH)
                return bottom2x1[Random.Range(0, bottom2x1.Length)];
            else
                return bottom[Random.Range(0, bottom.Length)];
        }
        else
        {
            // The corner where an odd width meets an odd height is the only case that uses
            // bottomRight1x1.
            if (oddW)
            {
                if (y == 0)
                    return topRight1x2[Random.Range(0, topRight1x2.Length)];
                else if (y < h - 1)
                    return right1x2[Random.Range(0, right1x2.Length)];
                else if (oddH)
                    return bottomRight1x1[Random.Range(0, bottomRight1x1.Length)];
                else
                    return bottomRight1x2[Random.Range(0, bottomRight1x2.Length)];
            }
            else
            {
                if (y == 0)
                    return topRight[Random.Range(0, topRight.Length)];
                else if (y < h - 1)
                    return right[Random.Range(0, right.Length)];
                else if (oddH)
                    return bottomRight2x1[Random.Range(0, bottomRight2x1.Length)];
                else
                    return bottomRight[Random.Range(0, bottomRight.Length)];
            }
        }

    }
}
