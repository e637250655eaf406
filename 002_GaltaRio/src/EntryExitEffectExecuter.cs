/*
 * Slides a UI element between its starting local position and a position just past one edge of its
 * rect, driven by a Fader. Update passes each frame's time to the fader, the fader's update event
 * moves the transform along the animation curve, and its completion event runs the callback stored
 * by the latest SetVisible call.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using GaltaRio.TexasHoldem.UI;

public class EntryExitEffectExecuter : MonoBehaviour 
{
	public enum Direction : int
	{
		Up,
		Down ,
		Right ,
		Left
	}

	[SerializeField]
	private Fader m_fadingAttributes;
	public Fader Fader { get { return m_fadingAttributes; } }

	private Action _onAnimationComplete;

	[SerializeField]
	private Direction a_eDirection;

	[SerializeField]
	private AnimationCurve m_animationCurve = AnimationCurve.Linear( 0f , 0f , 1f , 1f );

	System.Collections.IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		m_fadingAttributes.OnComplete += OnFadingComplete;
		m_fadingAttributes.OnFaderUpdate += UpdateFaderValue;

		// The end position starts as a copy of the current one; only the axis for the chosen
		// direction is changed below.
		vecStartPosition = transform.localPosition;
		vecEndPosition = transform.localPosition;
		RectTransform rectTran = GetComponent< RectTransform >();
		
		switch( a_eDirection )
		{
			case Direction.Up:
				// Example: rect height 100 with yMin -50 gives an end y of 150.
				vecEndPosition.y =  rectTran.rect.height - rectTran.rect.yMin;
				break;
			case Direction.Down:
				vecEndPosition.y = -rectTran.rect.height ;
				break;
			case Direction.Right:
				vecEndPosition.x =  rectTran.rect.width - rectTran.rect.xMin; 
				break;
			case Direction.Left:
				vecEndPosition.x = - rectTran.rect.width ;
				break;
		}
	}
	

	Vector3 vecStartPosition = Vector3.zero;
	Vector3 vecEndPosition = Vector3.zero ;

	void UpdateFaderValue( float a_fValue )
	{
		// A curve value of 0 places the element at the end position and 1 places it at the
		// starting position.
		transform.localPosition = Vector3.Lerp( vecEndPosition , vecStartPosition , m_animationCurve.Evaluate( a_fValue ) );
	}

	void OnFadingComplete( Fader.Direction obj  )
	{
		// Both fading states run the same stored callback; any other state runs nothing.
		if(m_fadingAttributes.CurrentState == Fader.Direction.FadingOut )
		{
			Hide();
		}
		if(m_fadingAttributes.CurrentState == Fader.Direction.FadingIn )
		{
			Show();
		}
	}
	public void SetVisible( bool a_bvisible , Action onAnimationComplete = null  )
	{
		// Each call replaces the stored callback, so only the latest one runs on completion.
		_onAnimationComplete = onAnimationComplete;

		if( a_bvisible )
			m_fadingAttributes.FadeDirection = Fader.Direction.FadingIn;
		else			
			m_fadingAttributes.FadeDirection = Fader.Direction.FadingOut;
	}

	void Update()
	{
		m_fadingAttributes.Update( Time.deltaTime );
	}

	void Show()
	{
		if(_onAnimationComplete != null )
		{
			_onAnimationComplete();
		}
	}
	void Hide()
	{
		if(_onAnimationComplete != null )
		{
			_onAnimationComplete();
		}
	}

}
