// Stands in for UnityEngine.EventSystems: UIBehaviour (base of the UI widgets), the drag handler
// interfaces and their event data. No pointer input exists here; the host clicks widgets directly.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }

	public interface IEventSystemHandler { }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public abstract class AbstractEventData { }
	public class BaseEventData : AbstractEventData { }
	public class PointerEventData : BaseEventData { }
	public abstract class BaseRaycaster : UIBehaviour { }
}
