using UnityEngine;

namespace Assets.Scripts.UI.Interaction
{
	/// <summary>
	/// Component used to align the wrap content without having to change the drag behavior.
	/// </summary>
	[ExecuteInEditMode]
	[AddComponentMenu("NGUI/BB/Interaction/Wrap Scroll View")]
	[RequireComponent(typeof(UIPanel))]
	public class UIWrapScrollView : UIScrollView
	{
		/// <summary>
		/// Content that has the wrap logic
		/// </summary>
		public IExtendedWrapContent ExtendedWraperContent { get; set; }

		/// <summary>
		/// Scroll view bounds calulated based on the wrap content bounds.
		/// </summary>
		public override Bounds bounds
		{
			get 
			{ 
				// Computed once until NGUI invalidates it. With no wrap content set, the previous
				// mBounds is returned.
				if (!this.mCalculatedBounds) 
				{
					this.mCalculatedBounds = true;
					this.mTrans = transform;
					if (ExtendedWraperContent != null)
					{						
						this.mBounds = this.ExtendedWraperContent.Bounds;
					}
				}
				return this.mBounds;
			}
		}
	}
}
