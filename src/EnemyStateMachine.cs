/// <summary>
/// Drives an enemy through the Init, Idle, Roam, Follow, Attack and Dead states, dispatching once
/// per frame on the inherited state field. Each state handler runs its Enter hook once while the
/// shared enter flag is set, then its Update and Transition hooks where it has them. If state
/// changed during that frame, the handler runs its Exit hook where one exists and sets enter, so
/// the new state's Enter runs on the next frame.
/// </summary>
public class EnemyStateMachine : BaseEnemyStateMachine {
	private void Update() {
		Run();
	}

	private void Run() {
		// Until the enemy reference is assigned nothing runs, and state and enter keep their
		// values.
		if(!enemy) return;

		switch(state) {
			case Enemy.State.Init:
				State_Init();
				break;
			case Enemy.State.Idle:
				State_Idle();
				break;
			case Enemy.State.Roam:
				State_Roam();
				break;
			case Enemy.State.Follow:
				State_Follow();
				break;
			case Enemy.State.Attack:
				State_Attack();
				break;
			case Enemy.State.Dead:
				State_Dead();
				break;
		}
	}

	private void State_Init() {
		if(enter) {
			Init_Enter();
			enter = false;
		}

		// Init calls no Transition hook, so it is left only when state is changed elsewhere.
		if(state != Enemy.State.Init)
			enter = true;
	}

	private void State_Idle() {
		if(enter) {
			Idle_Enter();
			enter = false;
		}

		Idle_Update();
		Idle_Transition();

		if(state != Enemy.State.Idle)
			enter = true;
	}

	private void State_Roam() {
		if(enter) {
			Roam_Enter();
			enter = false;
		}

		Roam_Update();
		Roam_Transition();
		
		if(state != Enemy.State.Roam) {
			Roam_Exit();
			enter = true;
		}
	}

	private void State_Follow() {
		if(enter) {
			Follow_Enter();
			enter = false;
		}

		Follow_Update();
		Follow_Transition();

		if(state != Enemy.State.Follow) {
			Follow_Exit();
			enter = true;
		}
	}

	private void State_Attack() {
		if(enter) {
			Attack_Enter();
			enter = false;
		}

		Attack_Update();
		Attack_Transition();

		if(state != Enemy.State.Attack) {
			Attack_Exit();
			enter = true;
		}
	}

	private void State_Dead() {
		if(enter) {
			Dead_Enter();
			enter = false;
		}

		// Dead has no Transition hook, so only an outside change of state ends it.
		Dead_Update();

		if(state != Enemy.State.Dead) {
			Dead_Exit();
			enter = true;
		}
	}
}
