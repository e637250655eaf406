/*
 * Animates dealt cards with pooled Transforms. SetTargetPrefab registers the prefab with the pool
 * and pre-creates hidden copies under a parent. DistributeCard takes one copy from the pool,
 * tweens it from start to end with DOTween, then returns it. The pool key is the Type of a private
 * nested class, which keeps these entries apart from other users of the same pooler.
 * SetTargetPrefab must run before DistributeCard, because the pool key is only set there.
 */
using DG.Tweening;
using GaltaRio.ToolBox;
using GaltaRio.ToolBox.Utilities;
using System;
using UnityEngine;

namespace GaltaRio.TexasHoldem.UI
{
    public static class CardDistributer
    {
        static Transform s_targetPrefab;
        static Transform s_targetParent;
        static Type type = null;

        private sealed class CardPoolKey
        {
        }

        public static void SetTargetPrefab(Transform a_targetPrefab, Transform a_parent, int a_iPreCache)
        {
            CardPoolKey poolKey = new CardPoolKey();
            // The key is assigned on every call, before the early return below.
            type = poolKey.GetType();

            if (s_targetPrefab != null)
            {
                return;
            }

            UnityObjectPooler<Transform, Type>.SetBaseObject(type, a_targetPrefab);

            s_targetParent = a_parent;

            // All copies are taken out before any is returned, so each retrieval is made while the
            // earlier ones are still out of the pool.
            Transform[] transforms = new Transform[a_iPreCache];
            for (int count = 0; count < a_iPreCache; count++)
            {
                transforms[count] = GetNewTarget();
            }

            foreach (Transform target in transforms)
            {
                UnityObjectPooler<Transform, Type>.ReturnToPool(type, target);
            }
        }

        public static void DistributeCard(Vector3 a_startPosition, Vector3 a_endPosition, float a_fTime, float a_fDelay = 0f, Action a_OnComplete = null)
        {
            // step 1. get your target
            Transform target = GetExisting();

            // step 2. position it properly
            target.position = a_startPosition;

            // step 3. Animate to end with delay
            target.DOMove(a_endPosition, a_fTime).SetDelay(a_fDelay).OnStart(delegate {
                // Plays when the tween starts, after the delay, not when DistributeCard is called.
                SoundManager.Instance.Play("dealcard");
            }).OnComplete(delegate {
                // The card goes back to the pool before the caller's callback runs.
                RecycleCard(target);

                if (a_OnComplete != null)
                {
                    a_OnComplete();
                }
                       
            });
        }

        static Transform GetExisting()
        {
            Transform target = UnityObjectPooler<Transform, Type>.RetrieveFromPool(type);
            target.gameObject.SetActive(true);

            return target;
        }

        static void RecycleCard(Transform a_target)
        {
            a_target.gameObject.SetActive(false);
            UnityObjectPooler<Transform, Type>.ReturnToPool(type, a_target);
        }

        static Transform GetNewTarget()
        {
            Transform target = GetExisting();
            target.SetParent(s_targetParent, false);
            target.gameObject.SetActive(false);
            return target;

        }
    }
}
