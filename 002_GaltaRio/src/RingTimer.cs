/*
 * Fills a countdown ring over a set number of seconds. StartTimer resets the timer and activates
 * the object. Update turns elapsed time into progress from 0 to 1, which drives the ring fill, the
 * animator time and any particle colour lerp. HideTimer deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;
using GaltaRio.ToolBox.Framework;
using GaltaRio.TexasHoldem.VFX;

public class RingTimer : MonoBehaviour
{
	[SerializeField]
	Image Ring;
	[SerializeField]
	Transform m_rotator;

	float m_fElapsedTime;
	[SerializeField]
	float m_fDuration;

	ParticleColorLerper m_ParticleColorLerper;

	// Use this for initialization
	void Awake ()
	{
        m_ParticleColorLerper = GetComponent<ParticleColorLerper>();
	}

    public void StartTimer(float a_fDuration)
    {
        // A zero duration leaves the timer inactive and unchanged, which also keeps Update from
        // dividing by zero.
        if (a_fDuration == 0) return;
        m_fDuration = a_fDuration;
        m_fElapsedTime = 0;
        gameObject.SetActive(true);
    }

    [SerializeField]
    private Animator m_animator;
    private Animator Animator
    {
        get
        {
            if (m_animator == null)
            {
                m_animator = GetComponent<Animator>();
            }
            return m_animator;
        }
    }

	// Update is called once per frame
	void Update ()
    {
        if (m_fDuration == 0) return;
		m_fElapsedTime += Time.deltaTime;
        if (m_fElapsedTime > m_fDuration)
        {
			// Clamped so progress stops at 1: with a 10 s duration, 12 s elapsed keeps the fill at
			// 1, while 2.5 s elapsed gives 0.25.
			m_fElapsedTime = m_fDuration;
        }
		float fillAmount = m_fElapsedTime / m_fDuration;
		Ring.fillAmount = fillAmount;
		if (m_rotator != null)
        {
			Animator.SetTime(fillAmount);
        }
        if (m_ParticleColorLerper != null)
        {
            m_ParticleColorLerper.Lerp(fillAmount);
        }
	}

	public void HideTimer()
	{
		gameObject.SetActive(false);
	}
}
