// Stand-in for UnityEngine.UIVertex: one vertex of a UI mesh (position, colour, uvs).
namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
		public Vector3 normal;
		public Vector4 tangent;
		public Color32 color;
		public Vector4 uv0;
		public Vector4 uv1;

		public static UIVertex simpleVert
		{
			get
			{
				UIVertex v = new UIVertex();
				v.position = Vector3.zero;
				v.normal = Vector3.back;
				v.tangent = new Vector4(1f, 0f, 0f, -1f);
				v.color = new Color32(255, 255, 255, 255);
				v.uv0 = Vector4.zero;
				v.uv1 = Vector4.zero;
				return v;
			}
		}
	}
}
