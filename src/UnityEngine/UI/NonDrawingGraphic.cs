/*
 * UI Graphic that never marks its material or vertices dirty.
 */
namespace UnityEngine.UI
{
	public class NonDrawingGraphic : Graphic
	{
		public override void SetMaterialDirty() { return; }
		public override void SetVerticesDirty() { return; }
	}
}
