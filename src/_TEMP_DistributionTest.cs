/*
 * Checks a Gaussian sampler by drawing 10000 samples with mean 3 and deviation 0.5, logging how
 * many round to each integer from 0 to 4, and drawing every sample as a small cube along the local
 * x axis.
 */
using UnityEngine;

public class _TEMP_DistributionTest : MonoBehaviour {
	
	protected float[] values;
	
	private void Awake(){
		float mean = 3f;
		float deviation = 0.5f;
		values = new float[10000];
		ZigguratGaussianSampler sampler = new ZigguratGaussianSampler();
		for(int i = 0; i < values.Length; i++){
			values[i] = sampler.NextSample(mean, deviation);
		}
		int[] bins = new int[5];
		for(int i = 0; i < values.Length; i++){
			// Out-of-range values land in the end bins: 5.2 rounds to 5 and is clamped into bin 4,
			// and -0.3 goes to bin 0.
			int v = Mathf.Clamp(Mathf.RoundToInt(values[i]), 0, 4);
			bins[v]++;
		}
		for(int i = 0; i < bins.Length; i++){
			Debug.Log("density " + i + ": " + bins[i]);
		}
	}
	
	private void OnDrawGizmos(){
		if(values == null){
			return;
		}
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.color = Color.red;
		for(int i = 0; i < values.Length; i++){
			Gizmos.DrawCube(new Vector3(values[i], 0.0f, 0.0f), Vector3.one * 0.025f);
		}
	}
	
}
