/*
 * Moves an arrow along local x between min and max to show a value's fraction of maxValue,
 * alongside the count text.
 */
using UnityEngine;

public class UIValueSliderWithArrow : UIValueSlider {

	[SerializeField]
		private Transform arrow;
	public float min;
	public float max;

	private float mProgress;
	private float progressWidth;

	// Use this for initialization
		private void Awake () {
			progressWidth = max - min;
		}

		public float progress
		{
			get
			{
				return mProgress;
			}
	    set
	    {
				// Recomputes the span if set before Awake runs.
				if(progressWidth == 0.0f)
				{
					Awake();
				}
				mProgress = value > 1.0f ? 1.0f : (value < 0.0f ? 0.0f : value);
				if(arrow != null)
					arrow.localPosition = new Vector3(mProgress*progressWidth + min, arrow.localPosition.y);
			}
		}

    protected override void SetValue (int _value)
		{							
				if (maxValue > 0) {
						// E.g. 30 of 120 gives 0.25, shown as 25%.
						float fraction = Mathf.Clamp01 ((float)_value / maxValue);

						progress = fraction;
						if (showAsPercentage) {
								countText.text = (fraction * 100).ToString ("##0") + "%";
						} else {
								countText.text = _value + "/" + maxValue;
						}
				} else {
						// Without a positive maxValue the arrow sits at max.
						progress = 1.0f;
						countText.text = _value + "";
				}	
		}
}
