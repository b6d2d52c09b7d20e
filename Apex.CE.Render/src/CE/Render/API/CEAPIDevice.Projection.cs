#region Using Directives
using System;

using Apex.Render;
using Apex.CF.Win32API;
using TelleZo;
#endregion


namespace Apex.CE.Render.API
{
	public sealed partial class CEAPIDevice
	{
		#region  Projection
		public override void SetProjection(double left, double top, double right, double bottom)
		{
			this.m_ProjectionWindow = new RealRectangle(left, bottom, right, top);
			this.m_Space.SetProjectionAsRect(this.m_ProjectionWindow);
			SpaceChanged();
		}
		#endregion

		#region  Meta Scenes
		// The CE engine records no meta scenes.
		public override void BeginMetaScene(bool compileOnly)
		{
			throw new NotImplementedException();
		}
		public override MetaScene EndMetaScene()
		{
			throw new NotImplementedException();
		}
		public override void DrawMetaScene(MetaScene metaScene)
		{
			throw new NotImplementedException();
		}
		#endregion

		#region  Text Size
		// The extent of the text in the selected font, as the vectors along its baseline and up
		// its height in local space.
		private void GetTransformedTextSize(string text, out Vector2D horizontalSize, out Vector2D verticalSize)
		{
			WindowsAPI.SIZE size;
			WindowsAPI.GetTextExtentPoint32W(m_Buffer.DC, text.ToCharArray(), text.Length, out size);
			Vector2D [] vectors = new Vector2D [] { new Vector2D(size.cx, 0), new Vector2D(0, -size.cy) };
			m_Space.TransformVectors(Space.Local, Space.Device, vectors);
			horizontalSize = vectors[0];
			verticalSize = vectors[1];
		}
		#endregion
	}
}
