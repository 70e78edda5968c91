/*
 * Shows onMaterial on the renderer once something enters the trigger, and shows offMaterial again
 * whenever the trigger is reset or recycled.
 */
using UnityEngine;

public class MaterialTrigger : Trigger
{
	public Material offMaterial;
	public Material onMaterial;
	public Renderer meshRenderer;

	public override void OnRecycled()
	{
		base.OnRecycled();
		meshRenderer.sharedMaterial = offMaterial;
	}

	protected override void Reset()
	{
		base.Reset();
		meshRenderer.sharedMaterial = offMaterial;
	}

	protected override void OnTriggerEnter(Collider other)
	{
		base.OnTriggerEnter(other);

		meshRenderer.sharedMaterial = onMaterial;
	}
}
