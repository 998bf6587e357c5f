// Stand-in for Unity's Renderer, MeshRenderer, SkinnedMeshRenderer, ParticleRenderer and ParticleSystemRenderer
// (UnityEngine), for running the game off-engine: they keep their materials and draw nothing.
namespace UnityEngine
{
	public abstract class Renderer : Component
	{
		bool mEnabled = true;
		Material[] mShared = new Material[0];
		// the per-renderer copies handed out by material/materials
		bool mInstanced;

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }

		// A renderer on placeholder art gets the placeholder's blank material.
		void Awake()
		{
			if (mShared.Length == 0 && gameObject.InPlaceholderTree)
			{
				Material aMat = new Material(Shader.Find("Diffuse"));
				aMat.name = "Placeholder";
				aMat.mainTexture = new Texture2D(2, 2);
				mShared = new Material[] { aMat };
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])mShared.Clone(); }
			set { mShared = value == null ? new Material[0] : (Material[])value.Clone(); mInstanced = false; }
		}

		public Material sharedMaterial
		{
			get { return mShared.Length > 0 ? mShared[0] : null; }
			set
			{
				if (mShared.Length == 0) mShared = new Material[1];
				else mShared = (Material[])mShared.Clone();
				mShared[0] = value;
				mInstanced = false;
			}
		}

		// This renderer's own copies of its materials, made on first use (named "... (Instance)").
		public Material[] materials
		{
			get
			{
				MakeInstances();
				return (Material[])mShared.Clone();
			}
			set { sharedMaterials = value; mInstanced = true; }
		}

		public Material material
		{
			get
			{
				if (mShared.Length == 0) mShared = new Material[] { new Material(Shader.Find("Diffuse")) };
				MakeInstances();
				return mShared[0];
			}
			set { sharedMaterial = value; mInstanced = true; }
		}

		void MakeInstances()
		{
			if (mInstanced) return;
			Material[] aCopies = new Material[mShared.Length];
			for (int i = 0; i < mShared.Length; i++)
			{
				if (mShared[i] == null) continue;
				aCopies[i] = new Material(mShared[i]);
				aCopies[i].name = mShared[i].name + " (Instance)";
			}
			mShared = aCopies;
			mInstanced = true;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class ParticleRenderer : Renderer { }

	public class ParticleSystemRenderer : Renderer { }
}
