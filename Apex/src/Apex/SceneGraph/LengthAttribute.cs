/*
 * Holds a float length that raises OnChanged only on real changes, with float.Epsilon marking a
 * hairline width.
 */
using System;

namespace Apex.SceneGraph
{
	[Serializable]
	public abstract class LengthAttribute : DrawingAttribute
	{
		public const float HairlineValue = float.Epsilon;
		float m_Value = 0f;
		
		public float Value
		{
			get{return m_Value;}
			set
			{
				if(value != m_Value)
				{
					m_Value = value;
					OnChanged();
				}
			}
		}
		
		public bool IsHairline {get{return Value == HairlineValue;}}
		
		public override string ToString()
		{return Value.ToString();}
		
		protected LengthAttribute(float v)
		{
			// The field is set first, so the following Value assignment sees no change and raises
			// no OnChanged.
			m_Value = v;
			Value = v;
		}
	}
}
