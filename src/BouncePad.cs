/*
 * A bounce-pad block that can read an older save format and replays its particle effect on
 * Activate.
 */
using UnityEngine;

public class BouncePad : BlockObject
{
    public ParticleSystem activateSystem;

    public override byte versionNumber
    {
        get
        {
            return (byte)Mathf.Max(base.versionNumber, 3);
        }
    }
    public override void DeserializeData(ByteReader reader, byte version, Matrix4x4 levelMatrix)
    {
        // Before version 3, the base fields were followed by a size vector. Its x and y are
        // truncated to bytes, and the anchor and orientation are fixed before Setup runs.
        if (version < 3)
        {
			//for old levels
            base.BaseDeserialize(reader, version, levelMatrix);

            Vector3 size = DeserializeVector3(reader);
            _width = (byte)size.x;
            _height = (byte)size.y;

            anchor = BlockObjectAnchor.CENTER;
            orientation = BlockObjectOrientation.UPLEFT;

			Setup();
        }
        else
        {
            base.DeserializeData(reader, version, levelMatrix);
        }
    }

    public void Activate()
    {
        // Stopping first restarts the burst even if it is still playing.
        activateSystem.Stop(true);
        activateSystem.Play(true);
    }
}
