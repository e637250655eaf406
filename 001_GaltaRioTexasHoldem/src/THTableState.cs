/*
 * Base class for table states: it implements IState explicitly and forwards OnEnter, OnExit and
 * OnUpdate to protected virtual hooks that subclasses override. It keeps the table passed to Init,
 * and only Init sets it, so Init must run before any hook that reads Table.
 */
using System;
using GaltaRio.ToolBox;

namespace GaltaRio.TexasHoldem
{
    [Serializable]
    public class THTableState : IState
    {
        private ITHTable m_table;

        //
        // Methods: Internal
        //

        internal virtual void Init( ITHTable a_table )
        {
            Table = a_table;
        }

        //
        // Properties: Internal
        //

        internal ITHTable Table { get { return m_table; } private set { m_table = value; } }

        //
        //
        //

        void IState.OnEnter()
        {
            OnEnter();
        }

        //

        protected internal virtual void OnEnter() { }

        //

        void IState.OnExit()
        {
            OnExit();
        }

        //

        protected internal virtual void OnExit() { }

        //

        void IState.OnUpdate( float a_fDeltaTime )
        {
            OnUpdate( a_fDeltaTime );
        }

        //

        protected internal virtual void OnUpdate( float a_fDeltaTime ) { }

        //
        //
        //

        public override string ToString()
        {
            // Returns the runtime class name, e.g. "StateFlop", which subclasses extend with their
            // own details.
            return GetType().Name;
        }
    }    
}
