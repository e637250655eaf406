/*
 * Draws an editor gizmo grid over a ScrollRect's content. It splits the combined size of the
 * scroll rect and its content into ItemsHorizontal by ItemsVertical cells and outlines each cell
 * in world space.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

// needs to be attached to scroll rect gameobject.
[RequireComponent(typeof(ScrollRect))]
public class ScrollSnapRect : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IEndDragHandler, IDragHandler {
    private ScrollRect m_scrollRect;

    [SerializeField]
    int m_itemsHorizontal = 1;

    [SerializeField]
    int m_itemsVertical = 1;

    int ItemsHorizontal {
        get { return m_itemsHorizontal; }
        set { m_itemsHorizontal = value; }
    }

    int ItemsVertical {
        get { return m_itemsVertical; }
        set { m_itemsVertical = value; }
    }
    [SerializeField]
    Color GizmoColor = Color.black;

    void OnDrawGizmos () {
		var scale = ScrollRect.transform.lossyScale;
		var itemSize = ItemSize;
		itemSize.x *= scale.x;
		itemSize.y *= scale.y;
		var center = ScrollRect.content.position;


		Gizmos.DrawCube(center, itemSize);
        
			Gizmos.color = GizmoColor;

			for ( int i = 0; i < ItemsHorizontal; i++ ) {
				for ( int j = 0; j < ItemsVertical; j++ ) {
					var draw = itemSize / 2;
					draw.x += itemSize.x * i;
					draw.y += itemSize.y * j;
					// Each cell centre starts half a cell in at column i and row j. It is then
					// shifted so x starts half the scaled content width left of the content
					// position, and y a full scaled content height below it.
					draw.x -= ScrollRect.content.sizeDelta.x * scale.x / 2 - center.x;
					draw.z = center.z;
					draw.y -= ScrollRect.content.sizeDelta.y * scale.y - center.y;
					Gizmos.DrawWireCube(draw, itemSize);
				}
			}
		}

    /// <summary>
    /// A scroll rect sizeDelta of (400, 200) plus a content sizeDelta of (800, 0), split 2 by 1,
    /// gives cells of (600, 200). Both counts are divisors, so they must be at least 1.
    /// </summary>
    Vector3 ItemSize { //(this is per item)
			get {
				Vector2 rectSize = (ScrollRect.transform as RectTransform).sizeDelta;
				Vector2 contentSize = ScrollRect.content.sizeDelta;
				Vector2 itemSize = rectSize + contentSize;
				itemSize.x /= ItemsHorizontal;
				itemSize.y /= ItemsVertical;
				return itemSize; // don't need z renderer as scollrect doesn't have z modifications
			}
		}

		ScrollRect ScrollRect {
			get {
				if ( m_scrollRect == null )
					m_scrollRect = GetComponent<ScrollRect>( );

				return m_scrollRect;
			}
		}

		#region Interfaces

		public void OnBeginDrag ( PointerEventData aEventData ) {

		}

		public void OnEndDrag ( PointerEventData aEventData ) {

		}

		public void OnDrag ( PointerEventData aEventData ) {

		}
        #endregion
    }
