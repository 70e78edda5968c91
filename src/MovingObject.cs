/*
 * Moves an object back and forth between two points or along a SplinePath, and spins it about Z,
 * all as a function of level time. LevelUpdate turns time into a normalized value in three stages:
 * a modifier stage (plain or stepped), a shape stage (linear, ease or gravity) and an optional
 * bounce. That value is then mapped to a position or an angle. SerializeData and DeserializeData
 * write and read the same field order, and OnDeserialized later turns the stored path index into a
 * SplinePath reference.
 */
using System.IO;
using UnityEngine;
public class MovingObject : LevelUpdateable
{
    [SerializeField]
    protected SplinePath _path;
    [SerializeField]
    protected Vector3 _point1 = new Vector3(0.0f, 1.0f, 0.0f);
    [SerializeField]
    protected Vector3 _point2 = new Vector3(0.0f, -1.0f, 0.0f);
    [SerializeField]
    protected float _moveOffset = 0.25F;
    [SerializeField]
    protected float _rotationOffset = 0.25F;
    [SerializeField]
    protected float _moveSpeed = 5f;
    [SerializeField]
    protected MoveType _moveType;
    [SerializeField]
    protected MoveModifier _moveModifier;
    [SerializeField]
    protected RotationType _rotationType;
    [SerializeField]
    protected RotationModifier _rotationModifier;
    [SerializeField]
    protected float _rotationSpeed;
    protected int _pathIndex;
    protected float _moveCycleTime;
    protected float _rotationCycleTime;
    protected float _levelStart;
    protected Rigidbody _rigidbody;
    /// <summary>
    /// Reports at least 3, the first version from which DeserializeData reads a path index.
    /// </summary>
    public override byte versionNumber
    {
        get
        {
            return (byte)Mathf.Max((int)base.versionNumber, 3);
        }
    }
    protected override void Awake()
    {
        base.Awake();
        this._rigidbody = base.rigidbody;
    }
    public override void LevelUpdate()
    {
        float time = GameState.time;
        // If this object's level start lies behind the current GameState.levelStart, time is
        // advanced by one level length plus 4; for example, time 2 with a levelLength of 30
        // becomes 36.
        if (GameState.levelStart > this._levelStart)
        {
            time += GameState.levelLength + 4f;
        }
        // Motion runs only with a positive speed, which is the same condition under which
        // DeserializeData sets _moveCycleTime.
        if (this._moveSpeed > 0f)
        {
            Vector3 position = this.CalculatePosition(time);
            if (float.IsNaN(position.x))
            {
                position = this._point1;
            }
            this._transform.position = position;
        }
        // Any nonzero rotation speed spins the object, and a negative speed gives a negative cycle
        // time and so a reverse spin.
        if (this._rotationSpeed != 0f)
        {
            this._transform.rotation = this.CalculateRotation(time);
        }
    }
    public override void SerializeData(BinaryWriter writer)
    {
        base.SerializeData(writer);
        SaveableObject.SerializeVector3(this._point1, writer);
        SaveableObject.SerializeVector3(this._point2, writer);
        writer.Write(this._moveOffset);
        writer.Write(this._moveSpeed);
        writer.Write(this._rotationOffset);
        writer.Write(this._rotationSpeed);
        writer.Write((byte)this._moveType);
        writer.Write((byte)this._moveModifier);
        writer.Write((byte)this._rotationType);
        writer.Write((byte)this._rotationModifier);
        SaveableObject.SerializeObjectIndex(this._path, writer);
    }
    public override void DeserializeData(ByteReader reader, byte version, Matrix4x4 levelMatrix)
    {
        base.DeserializeData(reader, version, levelMatrix);
        // Both points are mapped through levelMatrix, so the saved values are relative to the
        // level.
        this._point1 = levelMatrix.MultiplyPoint(SaveableObject.DeserializeVector3(reader));
        this._point2 = levelMatrix.MultiplyPoint(SaveableObject.DeserializeVector3(reader));
        this._moveOffset = reader.ReadSingle();
        this._moveSpeed = reader.ReadSingle();
        this._rotationOffset = reader.ReadSingle();
        this._rotationSpeed = reader.ReadSingle();
        // Version 0 data has no type or modifier bytes, so those fields keep their current values.
        if (version > 0)
        {
            this._moveType = (MoveType)reader.ReadByte();
            this._moveModifier = (MoveModifier)reader.ReadByte();
            this._rotationType = (RotationType)reader.ReadByte();
            this._rotationModifier = (RotationModifier)reader.ReadByte();
        }
        // Data before version 3 has no path, so an index of -1 makes OnDeserialized clear _path.
        if (version > 2)
        {
            this._pathIndex = SaveableObject.DeserializeObjectIndex(reader);
        }
        else
        {
            this._pathIndex = -1;
        }
        if (this._moveSpeed > 0f)
        {
            // One cycle is the round trip at _moveSpeed: the default points, 2 units apart, at
            // speed 5 give 2 / 5 × 2 = 0.8 s.
            this._moveCycleTime = Vector3.Distance(this._point1, this._point2) / this._moveSpeed * 2f;
        }
        if (this._rotationSpeed != 0f)
        {
            // One full turn at _rotationSpeed degrees per second: 90 gives 4 s, and -90 gives -4
            // s.
            this._rotationCycleTime = 360.0f / this._rotationSpeed;
        }
        // The world x of the level's left edge plus 1, which LevelUpdate compares against
        // GameState.levelStart.
        this._levelStart = levelMatrix.MultiplyPoint(new Vector3(-GameState.levelWidth * 0.5f + 1.0f, 0.0f, 0.0f)).x;
    }
    public override void OnDeserialized(GRList<SaveableObject> objects)
    {
        base.OnDeserialized(objects);
        // The index can only be resolved here, once every object is loaded; an object that is not
        // a SplinePath also yields null through the as cast.
        if (this._pathIndex >= 0)
        {
            this._path = (objects[this._pathIndex] as SplinePath);
        }
        else
        {
            this._path = null;
        }
    }
    protected Vector3 CalculatePosition(float t)
    {
        // The sign of nTime gives the direction: it is negative while the normalized value falls
        // toward point1 and positive while it rises toward point2.
        float nTime;
        switch (this._moveModifier)
        {
            case MoveModifier.STEP:
                nTime = this.StepMoveTime(t);
                break;
            case MoveModifier.STEPHALF:
                nTime = this.StepMoveHalfTime(t);
                break;
            case MoveModifier.STEPBOUNCE:
                nTime = this.StepMoveBounceTime(t);
                break;
            case MoveModifier.STEPBOUNCEHALF:
                nTime = this.StepMoveBounceHalfTime(t);
                break;
            default:
                nTime = this.NormalMoveTime(t);
                break;
        }
        float nTime2;
        switch (this._moveType)
        {
            case MoveType.EASE:
                nTime2 = this.EaseTime(Mathf.Abs(nTime));
                break;
            case MoveType.GRAVITY:
                nTime2 = this.GravityTime(Mathf.Abs(nTime));
                break;
            default:
                nTime2 = Mathf.Abs(nTime);
                break;
        }
        // BOUNCEIN overshoots only on the way to point2, BOUNCEOUT only on the way back to point1
        // (reversed, so the overshoot goes below 0), and BOUNCEINOUT on both legs.
        switch (this._moveModifier)
        {
            case MoveModifier.BOUNCEIN:
                if (nTime > 0f)
                {
                    nTime2 = this.AddBounce(nTime2, false, 1);
                }
                break;
            case MoveModifier.BOUNCEOUT:
                if (nTime < 0f)
                {
                    nTime2 = this.AddBounce(nTime2, true, 1);
                }
                break;
            case MoveModifier.BOUNCEINOUT:
                nTime2 = this.AddBounce(nTime2, nTime < 0f, 1);
                break;
        }
        if (float.IsInfinity(nTime2) || float.IsNegativeInfinity(nTime2))
        {
            nTime2 = 0f;
        }
        // With a path, the normalized value drives PointAtTime instead, but point1 and point2
        // still set the cycle time and the gravity direction.
        if (this._path == null)
        {
            Vector3 offset = this._point2 - this._point1;

            return this._point1 + offset * nTime2;
        }
        return this._path.PointAtTime(nTime2);
    }
    /// <summary>
    /// Follows the same stages as CalculatePosition, but the modifier stage gives a 0..1 sawtooth
    /// rather than a -1..1 triangle, so the angle keeps winding instead of swinging back.
    /// </summary>
    protected Quaternion CalculateRotation(float t)
    {
        float nTime;
        switch (this._rotationModifier)
        {
            case RotationModifier.STEP:
                nTime = this.StepRotationTime(t);
                break;
            case RotationModifier.STEPHALF:
                nTime = this.StepRotationHalfTime(t);
                break;
            case RotationModifier.STEPBOUNCE:
                nTime = this.StepRotationBounceTime(t);
                break;
            case RotationModifier.STEPBOUNCEHALF:
                nTime = this.StepRotationBounceHalfTime(t);
                break;
            default:
                nTime = this.NormalRotationTime(t);
                break;
        }
        float nTime2;
        switch (this._rotationType)
        {
            case RotationType.EASE:
                nTime2 = this.EaseTime(Mathf.Abs(nTime));
                break;
            case RotationType.GRAVITY:
                nTime2 = this.GravityTime(Mathf.Abs(nTime));
                break;
            default:
                nTime2 = Mathf.Abs(nTime);
                break;
        }
        // The overshoot lands at the end of travel: above 1 when the value rises, and below 0 when
        // a negative speed makes it fall.
        if (this._rotationModifier == RotationModifier.BOUNCE)
        {
            if (this._rotationSpeed > 0f)
            {
                nTime2 = this.AddBounce(nTime2, false, 1);
            }
            else
            {
                nTime2 = this.AddBounce(nTime2, true, 1);
            }
        }
        return Quaternion.AngleAxis(nTime2 * 360f, Vector3.forward);
    }
    /// <summary>
    /// A quadratic ease in and out, symmetric around 0.5: 0.25 gives 0.125 and 0.75 gives 0.875.
    /// </summary>
    protected float EaseTime(float nTime)
    {
        if (nTime < 0.5f)
        {
            nTime *= 2f;
            return nTime * nTime * 0.5f;
        }
        nTime = (nTime - 0.5f) * 2f;
        return 0.5f + -nTime * (nTime - 2f) * 0.5f;
    }
    /// <summary>
    /// A cubic whose steep end faces the lower point. If point2 is higher, 1 + (t - 1)^3 moves fast
    /// near point1 and slows near point2 (0.5 gives 0.875). Otherwise t^3 starts slowly at point1
    /// and speeds up toward point2 (0.5 gives 0.125).
    /// </summary>
    protected float GravityTime(float nTime)
    {
        float result;
        if (this._point2.y > this._point1.y)
        {
            float shifted = nTime - 1f;
            result = shifted * shifted * shifted + 1f;
        }
        else
        {
            result = nTime * nTime * nTime;
        }
        return result;
    }
    /// <summary>
    /// A triangle wave in -1..1 over one cycle. With a 0.8 s cycle and offset 0.25, t = 0 gives
    /// -0.5 (halfway), t = 0.2 gives 0 (point1), and t = 0.6 gives -1, whose magnitude of 1 means
    /// point2.
    /// </summary>
    protected float NormalMoveTime(float t)
    {
        float cycle = t / this._moveCycleTime + this._moveOffset;
        return (cycle - Mathf.FloorToInt(cycle) - 0.5f) * 2f;
    }
    /// <summary>
    /// Splits time into half-second steps that hold for the first 75% and catch up at four times
    /// speed in the last 25%, then feeds the plain wave. For example, t = 1.3 is step 2 at fraction
    /// 0.6 and holds at 1.0, while t = 1.45 is fraction 0.9 and gives (2 + 0.6) × 0.5 = 1.3.
    /// </summary>
    protected float StepMoveTime(float t)
    {
        float step = Mathf.Floor(t * 2f);
        float stepTime = t * 2f - step;
        if (stepTime > 0.75f)
        {
            stepTime = (step + (stepTime - 0.75f) * 4f) * 0.5f;
        }
        else
        {
            stepTime = step * 0.5f;
        }
        float cycle = stepTime / this._moveCycleTime + this._moveOffset;
        return (cycle - Mathf.FloorToInt(cycle) - 0.5f) * 2f;
    }
    /// <summary>
    /// Works like StepMoveTime, but with quarter-second steps.
    /// </summary>
    protected float StepMoveHalfTime(float t)
    {
        float step = Mathf.Floor(t * 4f);
        float stepTime = t * 4f - step;
        if (stepTime > 0.75f)
        {
            stepTime = (step + (stepTime - 0.75f) * 4f) * 0.25f;
        }
        else
        {
            stepTime = step * 0.25f;
        }
        float cycle = stepTime / this._moveCycleTime + this._moveOffset;
        return (cycle - Mathf.FloorToInt(cycle) - 0.5f) * 2f;
    }
    /// <summary>
    /// Holds for the first half of each half-second step and runs the second half through
    /// AddBounce, so each step overshoots before it settles.
    /// </summary>
    protected float StepMoveBounceTime(float t)
    {
        float step = Mathf.Floor(t * 2f);
        float stepTime = t * 2f - step;
        if (stepTime > 0.5f)
        {
            stepTime = (step + this.AddBounce((stepTime - 0.5f) * 2f, false, 1f)) * 0.5f;
        }
        else
        {
            stepTime = step * 0.5f;
        }
        float cycle = stepTime / this._moveCycleTime + this._moveOffset;
        return (cycle - Mathf.FloorToInt(cycle) - 0.5f) * 2f;
    }
    protected float StepMoveBounceHalfTime(float t)
    {
        float step = Mathf.Floor(t * 4f);
        float stepTime = t * 4f - step;
        if (stepTime > 0.5f)
        {
            stepTime = (step + this.AddBounce((stepTime - 0.5f) * 2f, false, 1f)) * 0.25f;
        }
        else
        {
            stepTime = step * 0.25f;
        }
        float cycle = stepTime / this._moveCycleTime + this._moveOffset;
        return (cycle - Mathf.FloorToInt(cycle) - 0.5f) * 2f;
    }
    /// <summary>
    /// A 0..1 sawtooth with one turn per cycle; a negative cycle time makes it run backwards.
    /// </summary>
    protected float NormalRotationTime(float t)
    {
        float cycle = t / this._rotationCycleTime + this._rotationOffset;
        return cycle - Mathf.FloorToInt(cycle);
    }
    protected float StepRotationTime(float t)
    {
        float step = Mathf.Floor(t * 2f);
        float stepTime = t * 2f - step;
        if (stepTime > 0.75f)
        {
            stepTime = (step + (stepTime - 0.75f) * 4f) * 0.5f;
        }
        else
        {
            stepTime = step * 0.5f;
        }
        float cycle = stepTime / this._rotationCycleTime + this._rotationOffset;
        return cycle - Mathf.FloorToInt(cycle);
    }
    protected float StepRotationHalfTime(float t)
    {
        float step = Mathf.Floor(t * 4f);
        float stepTime = t * 4f - step;
        if (stepTime > 0.75f)
        {
            stepTime = (step + (stepTime - 0.75f) * 4f) * 0.25f;
        }
        else
        {
            stepTime = step * 0.25f;
        }
        float cycle = stepTime / this._rotationCycleTime + this._rotationOffset;
        return cycle - Mathf.FloorToInt(cycle);
    }
    /// <summary>
    /// Rotation steps bounce with multiplier 1.25, which gives AddBounce an overshoot weight of
    /// 2.125 and a settle weight of 0.64.
    /// </summary>
    protected float StepRotationBounceTime(float t)
    {
        float step = Mathf.Floor(t * 2f);
        float stepTime = t * 2f - step;
        if (stepTime > 0.5f)
        {
            stepTime = (step + this.AddBounce((stepTime - 0.5f) * 2f, false, 1.25f)) * 0.5f;
        }
        else
        {
            stepTime = step * 0.5f;
        }
        float cycle = stepTime / this._rotationCycleTime + this._rotationOffset;
        return cycle - Mathf.FloorToInt(cycle);
    }
    protected float StepRotationBounceHalfTime(float t)
    {
        float step = Mathf.Floor(t * 4f);
        float stepTime = t * 4f - step;
        if (stepTime > 0.5f)
        {
            stepTime = (step + this.AddBounce((stepTime - 0.5f) * 2f, false, 1.25f)) * 0.25f;
        }
        else
        {
            stepTime = step * 0.25f;
        }
        float cycle = stepTime / this._rotationCycleTime + this._rotationOffset;
        return cycle - Mathf.FloorToInt(cycle);
    }
    /// <summary>
    /// Maps 0..1 onto an overshoot curve. The first 95% of t runs through a cubic Bezier with
    /// control values 0, 0.15, 0.1, 1, and its output feeds a second Bezier with 0, overshoot,
    /// settle, 1; the last 5% is held at the end. Where the inner curve reaches 0.5, the outer
    /// gives 3·0.25·0.5·1.7 + 3·0.5·0.25·0.8 + 0.125 ≈ 1.06, past the end. reverse mirrors both
    /// input and output, so the overshoot drops below 0 instead.
    /// </summary>
    protected float AddBounce(float t, bool reverse, float multiplier = 1)
    {
        float overshoot;
        float settle;
        overshoot = 1.7f * multiplier;
        settle = 0.8f / multiplier;

        if (reverse)
        {
            t = 1f - t;
        }
        if (t > 0.95f)
        {
            return reverse ? 0f : 1f;
        }
        t /= 0.95f;
        float inverse = 1f - t;
        float squared = t * t;
        float inverseSquared = inverse * inverse;
        float cubed = squared * t;
        float inverseCubed = inverseSquared * inverse;
        float eased = inverseCubed * 0f;
        eased += 3f * inverseSquared * t * 0.15f;
        eased += 3f * inverse * squared * 0.1f;
        eased += cubed * 1f;
        inverse = 1f - eased;
        squared = eased * eased;
        inverseSquared = inverse * inverse;
        cubed = squared * eased;
        float result = inverseCubed * 0f;
        result += 3f * inverseSquared * eased * overshoot;
        result += 3f * inverse * squared * settle;
        result += cubed * 1f;
        if (reverse)
        {
            result = 1f - result;
        }
        return result;
    }
}
