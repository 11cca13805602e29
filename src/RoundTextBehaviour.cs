/*
 * Shows a text as letters laid out on an elliptical arc above the object, fades them in one after
 * another over maxTime, and removes itself once maxTime + timeDelay has passed. The metadata
 * setter must be called before Start, which reads the text, offset, radius and scale. The letter
 * objects go under a child container, which is destroyed together with the component.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RoundTextBehaviour : BaseBehaviour
{
	private TextMetadata _metadata;
	private float _time;
	
	[SerializeField]
	private List<Transform> _textArray;
	private Transform _textContainer;
	
	public override void Start ()
	{
		base.Start ();
		registerBehaviour ();

		_textArray = new List<Transform>();
		_time = 0;
		
		_textContainer = GameFactory.createEmptyGameObject("textContainer", this.transform).transform;
		
		// The text is lifted by the object's height: the mesh bounds height, replaced by the
		// capsule collider height when one exists.
		float height = this.transform.GetComponent<MeshRenderer> () != null ? transform.renderer.bounds.size.y : 0;
		height = GetComponent<CapsuleCollider> () != null ? (collider as CapsuleCollider).height : height;
		
		_metadata.offset.y += height;
		_textContainer.localPosition = _metadata.offset;
		generateTextLetters ();
		showTextByTime ();
	}
	
	public override void dealloc ()
	{
		_textContainer = null;
		_textArray.Clear ();
		_textArray = null;
		base.dealloc();
	}

	public override void updateBehaviour ()
	{
		_time += Time.deltaTime;

		if ( _time > _metadata.maxTime + _metadata.timeDelay )
		{
			this.unregisterBehaviour();
			GameObject.Destroy(_textContainer.gameObject);
			GameObject.Destroy(this);
		}

		_time = _time > _metadata.maxTime + _metadata.timeDelay ? 0 : _time;

		showTextByTime ();
		base.updateBehaviour ();
	}
	
	public TextMetadata metadata
	{
		set
		{
			_metadata = value;
		}
	}

	private void showTextByTime ()
	{
		// Example with 5 letters at half of maxTime: index is 2.5 and wholeIndex is 2. Letters 0
		// and 1 get alpha 1, letter 2 gets 0.5, and letters 3 and 4 get 0. At or past maxTime,
		// every letter is at 1.
		float index = Mathf.Min (_time / _metadata.maxTime, 1f);

		index *= _textArray.Count;

		int wholeIndex = Mathf.FloorToInt (index);
		int tmpIndex = -1;
		
		float alpha = 0;
		foreach(Transform letter in _textArray) {
			// tmpIndex starts at -1 and the post-increment makes letter k compare k-1 against
			// wholeIndex; the next line then sets letter wholeIndex+1 to the fractional alpha.
			alpha = tmpIndex++ < wholeIndex ? 1 : 0;
			alpha = (tmpIndex == wholeIndex) ? (index - wholeIndex) : alpha;

			GameObjectUtils.setAlpha(letter.gameObject, alpha);
		}

	}

	private void generateTextLetters()
	{
		_textArray.Clear ();

		int length = _metadata.text.Length;
		// Letters are spaced 1.2·π/length apart, centred on the top of the ellipse and placed left
		// to right. For 3 letters that puts them at 162°, 90° and 18°.
		float stepAngle = Mathf.PI / length * 1.2f;
		float startAngle = Mathf.PI * 0.5f + stepAngle * (length - 1) * 0.5f;

		// The tilt follows the same scheme, scaled by stepAngleLetterK, so the middle letter has
		// no tilt and the letters on either side tilt in opposite directions.
		float stepAngleK = Mathf.PI / length * this._metadata.stepAngleLetterK;
		float rotationK = 0 + stepAngleK * (length - 1) * 0.5f;

		Transform child;
		Vector3 localRotation;
		char a;
		for(int i = 0; i < _metadata.text.Length; ++i) {
			a = _metadata.text[i];
			child = GameFacade.instance.factory.createLetter (a);
			
			child.parent = _textContainer;
			child.localScale = new Vector3 (_metadata.scale, _metadata.scale, _metadata.scale);
			child.localPosition = new Vector3(Mathf.Cos (startAngle) * _metadata.radius.x, Mathf.Sin (startAngle) * _metadata.radius.y, 0);
			
			localRotation = child.localRotation.eulerAngles;
			localRotation.z = Mathf.Rad2Deg * rotationK;
			child.Rotate(localRotation);
			
			_textArray.Add (child);
			
			startAngle -= stepAngle;
			rotationK -= stepAngleK;
		}
	}
}
