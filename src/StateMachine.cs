using System.Collections.Generic;

// Runs one IState at a time. States are keyed by GetStateID(); switching to an unregistered id or
// to the current state does nothing. The first state entered gets a null previous state.
public class StateMachine
{
    private readonly Dictionary<uint, IState> states = new Dictionary<uint, IState>();
    private IState curState;

    public void RegisterState(IState state)
    {
        if (state == null)
        {
            return;
        }
        states[state.GetStateID()] = state;
    }

    public void SwitchState(uint stateId, object param1 = null, object param2 = null)
    {
        IState nextState;
        if (!states.TryGetValue(stateId, out nextState))
        {
            return;
        }
        if (curState != null && curState.GetStateID() == stateId)
        {
            return;
        }
        IState preState = curState;
        if (preState != null)
        {
            preState.OnLeave(nextState, param1, param2);
        }
        // Set before OnEnter, so a switch made inside OnEnter leaves the new state.
        curState = nextState;
        nextState.OnEnter(this, preState, param1, param2);
    }

    public void StopState(object param1 = null, object param2 = null)
    {
        if (curState == null)
        {
            return;
        }
        IState state = curState;
        curState = null;
        state.OnLeave(null, param1, param2);
    }

    public void OnUpdate()
    {
        if (curState != null)
        {
            curState.OnUpdate();
        }
    }

    public void OnFixedUpdate()
    {
        if (curState != null)
        {
            curState.OnFixedUpdate();
        }
    }

    public void OnLateUpdate()
    {
        if (curState != null)
        {
            curState.OnLateUpdate();
        }
    }
}
