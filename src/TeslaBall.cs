using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// 电弧
/// </summary>
public class TeslaArc
{
	/// <summary>
	/// 顶点数
	/// </summary>
	public const int vertexCount = 12;

	/// <summary>
	/// 一半顶点数
	/// </summary>
	public const int halfVerts = vertexCount / 2;

	/// <summary>
	/// 三角形数
	/// </summary>
	public const int triCount = 30;

	/// <summary>
	/// 四角形数
	/// </summary>
	public const int quadCount = 5;

	/// <summary>
	/// 节点
	/// </summary>
	public LinkedListNode<TeslaArc> arcNode;

	/// <summary>
	/// 目标
	/// </summary>
	public Transform target;

	/// <summary>
	/// 结束位置
	/// </summary>
	public Vector3 endPoint;

	/// <summary>
	/// 父节点
	/// </summary>
	protected Transform _parent;

	/// <summary>
	/// 索引
	/// </summary>
	protected int _ind;

	/// <summary>
	/// 顶点
	/// </summary>
	protected Vector3[] _verts;

	/// <summary>
	/// UVS
	/// </summary>
	protected Vector2[] _uvs;

	/// <summary>
	/// 锚点
	/// </summary>
	protected Vector3[] _points;

	protected float _oscillation;

	protected float _minIdleDuration;

	protected float _maxIdleDuration;

	protected float _minIdleSpeed;

	protected float _maxIdleSpeed;

	protected float _startingRotation;

	protected float _endingRotation;

	protected float _startingTime;

	protected float _duration;

	public TeslaArc(TeslaBall t, Transform p, int index, Vector3[] v, Vector2[] u, int[] tris)
	{
		arcNode = new LinkedListNode<TeslaArc>(this);

		//摇摆值
		_oscillation = t.arcOscillation;
		//最小间隔时间
		_minIdleDuration = t.minIdleDuration;
		//最大间隔时间
		_maxIdleDuration = t.maxIdleDuration;
		//最小运行速度
		_minIdleSpeed = t.minIdleSpeed;
		//最大运行速度
		_maxIdleSpeed = t.maxIdleSpeed;
		_parent = p;
		_ind = index;
		_verts = v;
		_uvs = u;
		_points = new Vector3[3]; //三个锚点
		_points[0] = Vector3.zero;

		// Each arc owns a fixed slice of the shared arrays: 12 vertices and 30 triangle indices.
		// Arc 2, for example, starts at vertex 24 and index 60.
		int triOffset = index * triCount;
		int vertOffset = index * vertexCount;

		//计算出可见的顶点
		for (int i = 0; i < quadCount; i++)
		{
			// Five quads join the 6 top vertices to the 6 bottom ones, with two triangles each.
			int triStart = triOffset + i * 6;
			int vertStart = vertOffset + i;

			//可见的三角形顶点
			int a1 = vertStart;
			int b1 = vertStart + 1;
			int c1 = a1 + halfVerts;
			int d1 = b1 + halfVerts;

			//可见的6个三角形的顶点
			tris[triStart] = a1;
			tris[triStart + 1] = b1;
			tris[triStart + 2] = c1;
			tris[triStart + 3] = b1;
			tris[triStart + 4] = d1;
			tris[triStart + 5] = c1;
		}
	}

	/// <summary>
	/// 目标
	/// </summary>
	/// <param name="t"></param>
	public void Target(Transform t)
	{
		//目标设置
		target = t;
	}

	/// <summary>
	/// 非目标
	/// </summary>
	public void UnTarget()
	{
		//取消
		target = null;
		// Restarts idle spin from now so a released arc does not jump.
		StartIdle(Time.time);
	}

	/// <summary>
	/// 刷新
	/// </summary>
	/// <param name="radius"></param>
	/// <param name="width"></param>
	/// <param name="time"></param>
	public void Update(float radius, float width, float time)
	{
		Vector3 normalizedVector;
		float distance;

		//目标不为空
		if (target != null)
		{
			//执行目标动画
			normalizedVector = Target();
			// A targeted arc stretches to the target. An idle arc uses the fixed radius.
			distance = Vector3.Distance(target.position, _parent.position);
		}
		else
		{
			//旋转
			normalizedVector = Rotation(time);
			distance = radius;
		}

		//旋转方向
		Vector3 normal = new Vector3(-normalizedVector.y, normalizedVector.x, 0f);

		//结束点
		endPoint = normalizedVector * distance;
		_points[2] = endPoint;

		// A sway cycle lasts half a second, eased one way then the other.
		float osc = time * 2f;
		osc -= Mathf.Floor(osc);

		// Sideways sway scales with length, so a long targeted arc swings more than an idle one.
		float off = _oscillation * (distance / radius);

		Vector3 oscillation;

		if (osc < 0.5f)
		{
			osc = osc * 2;
			osc = GoKitLiteEasing.Cubic.EaseInOut(osc, 1);

			oscillation = Mathf.Lerp(-off, off, osc) * normal;
		}
		else
		{
			osc = (osc - 0.5f) * 2f;
			osc = GoKitLiteEasing.Cubic.EaseInOut(osc, 1);
			oscillation = Mathf.Lerp(off, -off, osc) * normal;
		}

		//确定中间的锚点，添加x和y方向的位移
		_points[1] = normalizedVector * distance * 0.5f + oscillation;

		//偏移
		int offset = _ind * vertexCount;
		// Spacing of 0.2 over 6 points covers path times 0 to 1.
		float off2 = 0.2f;

		//uv动画偏移
		float normalized = time * 10f;
		normalized -= Mathf.Floor(normalized);
		// The uv v offset steps through four quarter rows at 10 cycles a second, giving a
		// flickering animation.
		float uvOffset = 1f - Mathf.Floor(normalized * 4f) * 0.25f;

		//顶点与uv
		for (int j = 0; j < halfVerts; j++)
		{
			//渐变值
			float value = off2 * j;

			//顶点
			Vector3 point = PathUtils.PointOnPath(_points, value);
			int ind = j + offset;
			_verts[ind] = point + normal * width;
			_verts[ind + halfVerts] = point + normal * -width;

			_uvs[ind] = new Vector2(value, uvOffset);
			_uvs[ind + halfVerts] = new Vector2(value, uvOffset - 0.25f);
		}
	}

	/// <summary>
	/// 执行目标
	/// </summary>
	/// <returns></returns>
	protected Vector3 Target()
	{
		//获取目标
		Vector3 position = target.position;
		//目标的Z与父节点一致
		position.z = _parent.position.z;
		// Flattening z keeps the arc in the ball's plane.
		return (position - _parent.position).normalized;
	}

	/// <summary>
	/// 旋转
	/// </summary>
	/// <param name="time"></param>
	/// <returns></returns>
	protected Vector3 Rotation(float time)
	{
		// Duration is zero before the first idle start, and this sets one before it is used as a
		// divisor.
		if (_duration == 0f)
		{
			StartIdle(time);
		}

		//通进开始与结束时间计算出动画百分比
		float animateTime = (time - _startingTime) / _duration;

		//如果大于1
		if (animateTime > 1f)
		{
			//重新开始闲暇状态
			StartIdle(time);
			//动画置为0
			animateTime = 0f;
		}

		//旋转角度
		float angle = Mathf.Lerp(_startingRotation, _endingRotation, animateTime);
		//正弦函数，计算方向
		return new Vector3(Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad), 0f);
	}

	/// <summary>
	/// 开始闲暇状态
	/// </summary>
	/// <param name="t"></param>
	protected void StartIdle(float t)
	{
		//持续时间（最小与最大间隔时间）
		_duration = Random.Range(_minIdleDuration, _maxIdleDuration);
		//开始角度
		_startingRotation = Random.Range(0f, 360f);
		//结束角度
		_endingRotation = _startingRotation + Random.Range(_minIdleSpeed, _maxIdleSpeed) * _duration;
		//开始时间
		_startingTime = t;
	}
}

/// <summary>
/// 电球
/// </summary>
public class TeslaBall : MonoBehaviour
{
	public const int cutoutDivisions = 32;

	/// <summary>
	/// mesh
	/// </summary>
	public MeshFilter meshFilter;

	/// <summary>
	/// 末端粒子系统
	/// </summary>
	public ParticleSystem endParticleSystem;

	/// <summary>
	/// 遮罩材质
	/// </summary>
	public Material cutoutMaterial;

	/// <summary>
	/// 半径
	/// </summary>
	public float radius;

	/// <summary>
	/// 宽
	/// </summary>
	public float arcWidth;

	/// <summary>
	/// 波动
	/// </summary>
	public float arcOscillation;

	/// <summary>
	/// 电弧数
	/// </summary>
	public int arcCount = 10;

	/// <summary>
	/// 最小间隔时间
	/// </summary>
	public float minIdleDuration;

	/// <summary>
	/// 最大时间间隔
	/// </summary>

	public float maxIdleDuration;

	/// <summary>
	/// 最小运行速度
	/// </summary>

	public float minIdleSpeed;

	/// <summary>
	/// 最大运行速度
	/// </summary>

	public float maxIdleSpeed;

	/// <summary>
	/// 电弧
	/// </summary>
	protected TeslaArc[] _arcs;

	/// <summary>
	/// mesh顶点
	/// </summary>
	protected Vector3[] _verts;

	/// <summary>
	/// mesh uvs
	/// </summary>
	protected Vector2[] _uvs;

	/// <summary>
	/// 粒子
	/// </summary>
	protected ParticleSystem.Particle[] _particles;

	/// <summary>
	/// 物体
	/// </summary>
	protected Transform _transform;

	/// <summary>
	/// 已有目标的电弧
	/// </summary>
	private LinkedList<TeslaArc> _targetedArcs;

	/// <summary>
	/// 无目标的电弧
	/// </summary>
	private LinkedList<TeslaArc> _untargetedArcs;

	/// <summary>
	/// 初始化
	/// </summary>
	private void Awake()
	{
		//transform
		_transform = transform;

		//电弧
		_arcs = new TeslaArc[arcCount];

		_targetedArcs = new LinkedList<TeslaArc>();

		_untargetedArcs = new LinkedList<TeslaArc>();

		//电弧顶点
		_verts = new Vector3[_arcs.Length * TeslaArc.vertexCount];
		//电弧uv
		_uvs = new Vector2[_verts.Length];

		// All arcs share one mesh. The arrays are sized by arc count and filled in place by each
		// arc.
		int[] tris = new int[_arcs.Length * TeslaArc.triCount];

		for (int i = 0; i < _arcs.Length; i++)
		{
			_arcs[i] = new TeslaArc(this, _transform, i, _verts, _uvs, tris);
			_untargetedArcs.AddLast(_arcs[i].arcNode);
		}


		//初始化mesh
		var mesh = new Mesh();
		//mesh顶点
		mesh.vertices = _verts;
		//mesh三角形顶点
		mesh.triangles = tris;
		//mesh uv
		mesh.uv = _uvs;
		//mesh赋值
		meshFilter.sharedMesh = mesh;

		//粒子群
		_particles = new ParticleSystem.Particle[arcCount];

		//创建遮罩
		GameObject go = new GameObject("_Cutout");
		Transform cutoutTransform = go.transform;
		//目标父节点
		cutoutTransform.parent = _transform;
		cutoutTransform.localPosition = Vector3.zero;
		cutoutTransform.localRotation = Quaternion.identity;
		//设置mesh
		go.AddComponent<MeshFilter>().sharedMesh = CreateCutout(radius, 0.1f);
		go.AddComponent<MeshRenderer>().sharedMaterial = cutoutMaterial;
	}

	/// <summary>
	/// 开始初始化
	/// </summary>
	private void Start()
	{
		//发射粒子
		endParticleSystem.Emit(arcCount);
	}

	/// <summary>
	/// 延后刷新
	/// </summary>
	private void LateUpdate()
	{
		float timer = Time.time;

		//计算出电弧，赋值位置与方向
		for (int i = 0; i < _arcs.Length; i++)
		{
			// Each arc gets its own time offset of 0.15 per index, so sway and flicker are out of
			// phase.
			_arcs[i].Update(radius, arcWidth, timer + i * 0.15f);
		}

		//计算粒子并发射
		endParticleSystem.GetParticles(_particles);

		// Particles are assumed to line up with arcs by index and to number arcCount.
		for (int j = 0; j < _particles.Length; j++)
		{
			//计算粒子的位置，生存时间为1
			_particles[j].position = _transform.TransformPoint(_arcs[j].endPoint);
			_particles[j].lifetime = 1f;
		}

		//发射处理
		endParticleSystem.SetParticles(_particles, _particles.Length);

		//赋值
		meshFilter.sharedMesh.vertices = _verts;
		meshFilter.sharedMesh.uv = _uvs;
	}

	/// <summary>
	/// 添加目标
	/// </summary>
	/// <param name="t"></param>
	public void AddTarget(Transform t)
	{
		// When all arcs are busy, the oldest targeted arc is reassigned. A list shows busy arcs in
		// order of use.
		LinkedListNode<TeslaArc> arcNode;

		//未确认
		if (_untargetedArcs.Count > 0)
		{
			//确认第一个未确认的节点
			arcNode = _untargetedArcs.First;
			//从未确认删除第一个节点
			_untargetedArcs.RemoveFirst();
			//添加到已确认
			_targetedArcs.AddLast(arcNode);
		}
		else
		{
			//已确认第一个节点
			arcNode = _targetedArcs.First;
			//已确认删除
			_targetedArcs.RemoveFirst();
			//末尾添加
			_targetedArcs.AddLast(arcNode);
		}

		//设置节点目标
		arcNode.Value.Target(t);
	}

	/// <summary>
	/// 删除目标
	/// </summary>
	/// <param name="t"></param>
	public void RemoveTarget(Transform t)
	{
		//遍历节点
		var node = _targetedArcs.First;

		// Only the first arc holding this target is released.
		while (node != null)
		{
			//是否包含目标
			if (node.Value.target == t)
			{
				break;
			}

			node = node.Next;
		}

		//找到节点
		if (node != null)
		{
			//节点目标设置
			node.Value.UnTarget();
			//删除节点
			_targetedArcs.Remove(node);
			//添加节点未确认
			_untargetedArcs.AddLast(node);
		}
	}

	/// <summary>
	/// 创建遮罩
	/// </summary>
	/// <param name="r"></param>
	/// <param name="d"></param>
	/// <returns></returns>
	protected Mesh CreateCutout(float r, float d = 0.1f)
	{
		int vertexCount = cutoutDivisions + 1;
		Vector3[] vertices = new Vector3[vertexCount];
		int[] tris = new int[cutoutDivisions * 3];
		Vector2[] uvs = new Vector2[vertices.Length];

		//圆环
		float sliceAngle = 0.19634955f;
		// Divides the circle into 32 slices for a disc fan. The last vertex is the centre.
		for (int i = 0; i < vertices.Length - 1; i++)
		{
			Vector2 normalizedVector = new Vector3(Mathf.Sin(sliceAngle * i), Mathf.Cos(sliceAngle * i));
			vertices[i] = new Vector3(normalizedVector.x * r, normalizedVector.y * r, d);
			//计算uv
			uvs[i] = normalizedVector * 0.5f + new Vector2(0.5f, 0.5f);
		}

		vertices[vertices.Length - 1] = new Vector3(0f, 0f, 0.1f);
		uvs[vertices.Length - 1] = new Vector2(0.5f, 0.5f);

		//三角形
		for (int j = 0; j < cutoutDivisions; j++)
		{
			int k = j * 3;
			tris[k] = j;
			tris[k + 1] = ((j + 1 >= cutoutDivisions) ? 0 : (j + 1));
			// 32 is the index of the centre vertex, the last of cutoutDivisions + 1.
			tris[k + 2] = 32;
		}

		//mesh
		return new Mesh
		{
			vertices = vertices,
			triangles = tris,
			uv = uvs
		};
	}
}
