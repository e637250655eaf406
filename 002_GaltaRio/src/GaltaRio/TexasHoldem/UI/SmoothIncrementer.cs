/*
 * Drives a long or float value from a start to an end over a duration, calling a callback once per
 * frame with the interpolated value. The static Do overloads fill in the default duration from the
 * serialized settings. They start a coroutine on a lazily created singleton component. The generic
 * Do coroutine computes the elapsed fraction and asks the typed incrementer to map it to a value.
 * A caller-supplied predicate can stop the animation before the end value is reached.
 */
using GaltaRio.ToolBox.Framework;
using UnityEngine;
using System.Collections;
using System;
using Ref = System.Reflection;

namespace GaltaRio.TexasHoldem.UI{
    
    /*
        Description
        1. This singleton class serves as a wrapper around a Unity coroutine that occurs over a period of time.

        Use Cases
        1. For length based countdowns.

    */
    class SmoothIncrementer : MonoBehaviour{

        static SmoothIncrementer s_instance = null;
        /// <summary>
        /// The first access spawns a new GameObject carrying the component, so the first Do call
        /// works without any scene setup.
        /// </summary>
        static SmoothIncrementer Instance{
            get{
                if(s_instance == null){
                    GameObject instanceHolder = new GameObject( typeof( SmoothIncrementer ).Name, typeof( SmoothIncrementer ) );
                    s_instance = instanceHolder.GetComponent<SmoothIncrementer>();
                }

                return s_instance;
            }

            set{
               s_instance = value;
            }
        }
        
        /// <summary>
        /// A duplicate component destroys only itself, not its GameObject, so a single instance
        /// keeps running the coroutines.
        /// </summary>
        void Awake(){
            if( s_instance == null ){
               Instance = this;
            } else if( Instance != this ){
                Destroy( this );
            }
        }
        
        [SerializeField] float m_defaultSmoothingTime = 1.0f;
        [SerializeField] AnimationCurve m_defaultAnimCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f );
        

        abstract class IncrementerData<T>{
            public T start;
            public T end;

            public abstract T Lerp( float a_t );


            public IncrementerData( T a_start, T a_end ){
                start = a_start;
                end = a_end;
            }
        }

        class LongIncrementer : IncrementerData<long>{
            public LongIncrementer(long a_iStart, long a_iEnd) : base( a_iStart, a_iEnd ){ }
        
            /// <summary>
            /// Interpolates through float and truncates toward zero: start 100, end 200 and t 0.25
            /// give 125; t at or above 1 returns end exactly.
            /// </summary>
            public override long Lerp( float a_t ){
                long range = end - start;
                if( a_t >= 1.0f ) return end;
                float addition = range * a_t ;
                return start + (long)addition;
            }
        }
        class FloatIncrementer : IncrementerData<float>{
            public FloatIncrementer(float a_iStart, float a_iEnd) : base( a_iStart, a_iEnd ){ }
        
            public override float Lerp( float a_t ){
                return Mathf.Lerp( start, end, a_t );
            }
        }

        public static void Do( System.Action<long> a_OnChanged, long a_iStart, long a_iEnd, float a_fDuration, AnimationCurve a_curve,  System.Func<bool> a_shouldContinue = null ){
            Instance.StartCoroutine( Do( new LongIncrementer( a_iStart, a_iEnd ), a_fDuration, a_OnChanged, a_shouldContinue ) );
        }
        public static void Do( System.Action<long> a_OnChanged, long a_iStart, long a_iEnd, System.Func<bool> a_shouldContinue = null ){
            Do( a_OnChanged, a_iStart, a_iEnd, Instance.m_defaultSmoothingTime, Instance.m_defaultAnimCurve, a_shouldContinue );
        }
        public static void Do( System.Action<long> a_OnChanged, long a_iStart, long a_iEnd, float a_fDuration, System.Func<bool> a_shouldContinue = null ){
            Do( a_OnChanged, a_iStart, a_iEnd, a_fDuration, Instance.m_defaultAnimCurve, a_shouldContinue );
        }



        public static void Do( System.Action<float> a_OnChanged, float a_iStart, float a_iEnd, float a_fDuration, AnimationCurve a_curve,  System.Func<bool> a_shouldContinue = null){
            Instance.StartCoroutine( Do( new FloatIncrementer( a_iStart, a_iEnd ), a_fDuration, a_OnChanged, a_shouldContinue ) );
        }
        public static void Do( System.Action<float> a_OnChanged, float a_iStart, float a_iEnd, System.Func<bool> a_shouldContinue = null ){
            Do( a_OnChanged, a_iStart, a_iEnd, Instance.m_defaultSmoothingTime, Instance.m_defaultAnimCurve, a_shouldContinue );
        }
        public static void Do( System.Action<float> a_OnChanged, float a_iStart, float a_iEnd, float a_fDuration, System.Func<bool> a_shouldContinue = null ){
            Do( a_OnChanged, a_iStart, a_iEnd, a_fDuration, Instance.m_defaultAnimCurve, a_shouldContinue );
        }

        

        /// <summary>
        /// The first callback gets the start value at fraction 0. Elapsed time is clamped to the
        /// duration, so the fraction lands on exactly 1.0 and the loop ends after reporting the end
        /// value. With 1 second and 0.4 s frames, the fractions are 0, 0.4, 0.8 and 1.0. A zero
        /// duration reports the end value once. If the predicate returns false, the loop stops
        /// without reporting the end.
        /// </summary>
        static IEnumerator Do<T>( IncrementerData<T> a_data, float a_fTime, System.Action<T> a_OnChanged, System.Func<bool> a_shouldContinue = null ){
            float fElapsedTime = 0.0f;
            bool bShouldContinue = a_shouldContinue == null || a_shouldContinue();
            while( bShouldContinue ){
                float fFraction = a_fTime == 0 ? 1 : fElapsedTime/a_fTime;
                a_OnChanged( a_data.Lerp( fFraction ) );

                if( fFraction == 1.0f ) break;

                fElapsedTime += Time.deltaTime;
                fElapsedTime = Mathf.Clamp( fElapsedTime, 0, a_fTime );
                yield return new WaitForEndOfFrame();
                bShouldContinue = a_shouldContinue == null || a_shouldContinue();
            }
        }
        
    }
}
