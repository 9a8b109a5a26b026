// Stands in for Unity's Standard Assets image effect BlurOptimized (holds its settings only; nothing is blurred).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : MonoBehaviour
	{
		public int downsample = 1;
		public float blurSize = 3.0f;
		public int blurIterations = 2;
		public Shader blurShader;
	}
}
