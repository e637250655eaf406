/*
 * Links an instantiated UI prefab to the UIElement above it: loaders call the non-generic
 * OnInstantiated without knowing T, and the generic class finds the T ancestor and registers
 * itself as its Connector.
 */
using GaltaRio.ToolBox.UI;
using UnityEngine;
using GaltaRio.ToolBox.Utilities;

using GaltaRio.ToolBox;
namespace GaltaRio.TexasHoldem.UI
{
	public abstract class UIConnectorBase : MonoBehaviour 
	{
		public abstract void OnInstantiated();
	}
	
	
	public class UIConnectorBase<T> : UIConnectorBase where T:UIElement, UIConnectorBase<T>.ConnectorBearer
	{
        public interface ConnectorBearer
        {
            UIConnectorBase<T> Connector { get; set; }
        }

		[DisableField]
        [Tooltip("Will be assigned automatically.")]
		[SerializeField]
		T m_target;
		
		protected T Target
		{
			get { return m_target; }
			private set { m_target = value; }
		}

		override sealed public void OnInstantiated()
		{	
			// The true argument includes inactive ancestors; the first result is used.
			Target = GetComponentsInParent<T>(true)[0];
            if (Target != null)
            {
                Target.Connector = this;
            }
			OnInited();
		}

		protected virtual void OnInited()
		{ }

        public void PlaySound(string a_soundKey)
        {
            SoundManager.Instance.Play(a_soundKey);
        }
	}
}
