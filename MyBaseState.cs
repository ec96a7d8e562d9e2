/*
 * Shared input handling for the personagem's states: each frame it advances shared per-touch
 * timers and turns keys, swipes and taps into StateJump or StateAttack, or StateDamage when the
 * personagem drops below a height. Touch handling spans frames: the first frame with a touch
 * records its id and start point, later frames follow it, and the frame it disappears classifies
 * the gesture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Estado básico de inicialização
/// </summary>
public class MyBaseState : State
{
	private enum SLIDE_DIRECTION{
		LEFT,
		RIGHT,
		UP,
		DOWN
	}

	/// <summary>
	/// Static, so every state shares one timer per touch id 0 to 19; the list is built with 20
	/// zeros on first access.
	/// </summary>
	static List<float> _elapsedTime = null;
	public static List<float> elapsedTime{
		get{
			if(_elapsedTime == null){
				_elapsedTime = new List<float>();
				for(int i = 0; i < 20; i++){
					_elapsedTime.Add(0);
				}
			}
			return _elapsedTime;
		}
	} 

	Personagem personagem;                 

	/// <summary>
	/// -666 means no touch is being followed.
	/// </summary>
	int dedoID;
	float diffHorizontal;
	float diffVertical;
	/// <summary>
	/// World-space x movement of the followed touch since the previous frame.
	/// </summary>
	float deslocamento;

	public override void EnterState(FiniteStateMachine fsm)
	{
		base.EnterState(fsm);
		dedoID = -666;
		personagem = fsm.gameObject.GetComponent<Personagem>();
	}
	
	void OnSlide(SLIDE_DIRECTION direction){
		if(direction == SLIDE_DIRECTION.LEFT){
			// The target is the rounded x shifted by 12; for x = 11.6 it becomes 12 - 12 = 0.
			personagem.wantPos = Mathf.Round(personagem.transform.localPosition.x) - Mathf.Round(12);
			fsm.SetState(new StateJump());
			return;
		}else if(direction == SLIDE_DIRECTION.RIGHT){
			personagem.wantPos = Mathf.Round(personagem.transform.localPosition.x) + Mathf.Round(12);
			fsm.SetState(new StateJump());
			return;
		}else if(direction == SLIDE_DIRECTION.UP){
			//pula
			fsm.SetState(new StateJump());
			return;
		}
	}

	void OnTouch(){
		fsm.SetState(new StateAttack());
		return;
	}

	/// <summary>
	/// id -1 is folded into timer 0; ids outside 0..19 are ignored.
	/// </summary>
	void ZeraElapsedTime(int id){
		if(id == -1)
			id = 0;
		if(elapsedTime.Count > id && id >= 0)
			elapsedTime[id] = 0;
	}

	float GetElapsedTime(int id){
		if(id == -1)
			id = 0;

		// Out-of-range ids return a huge value, so the elapsed < 1 check fails and the release is
		// ignored.
		if(id < 0 || id >= elapsedTime.Count)
			return 9999999f;

		return elapsedTime[id];
	}

	Vector3 posFinal = new Vector3();
	Vector3 posFinalMove = new Vector3();
	Vector3 posInit = new Vector3();
	Vector3 posInitMove = new Vector3();
	public override void Update()
	{
		base.Update();
		// While locked, timers stop and no input is read.
		if(fsm.locked)
			return;

		for(int i = 0; i < elapsedTime.Count; i++){
			elapsedTime[i] += Time.deltaTime;
		}

		// Lane changes and jumps are ignored during StateJump, but Space still attacks.
		if(fsm.GetCurrentState().GetType() != typeof(StateJump)){
			if(Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow)){
				personagem.wantPos = Mathf.Round(personagem.transform.localPosition.x) - Mathf.Round(12);
				fsm.SetState(new StateJump());
				return;
			}else if(Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow)){
				personagem.wantPos = Mathf.Round(personagem.transform.localPosition.x) + Mathf.Round(12);
				fsm.SetState(new StateJump());
				return;
			}else if(Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow)){
				fsm.SetState(new StateJump());
				return;
			}
		}
		if(Input.GetKeyDown(KeyCode.Space)){
			fsm.SetState(new StateAttack());
			return;
		}

		Vector3 posi = personagem.transform.position;
		if(posi.y < 215){
			fsm.SetState(new StateDamage(true));
			return;
		}

		if(dedoID != -666){
			Dedo dedo = SimpleTouchManager.GetDedoByID(dedoID);

			if(dedo == null){
				float elapsed = GetElapsedTime(dedoID);

				dedoID = -666;

				if(elapsed < 1){
					float minWign = 0.06f;
					float minTouch = 0.05f;
	
					Vector3 posInitVP = Camera.main.ScreenToViewportPoint(posInit);
					Vector3 posFinalVP = Camera.main.ScreenToViewportPoint(posFinal);
	
					diffHorizontal = (posFinalVP.x - posInitVP.x);
					diffVertical = (posFinalVP.y - posInitVP.y);
					float absVertical = Mathf.Abs(diffVertical);
					float absHorizontal = Mathf.Abs(diffHorizontal);
					// Vertical viewport distance is scaled by height/width; on a 1080 wide, 1920
					// tall screen the factor is 1.78, so a 0.05 vertical move counts as 0.089.
					float divisor = (float)Screen.height/Screen.width;
	            
					float finalVertical = absVertical * divisor;
					float finalHorizontal = absHorizontal;
	
					if(fsm.GetCurrentState().GetType() != typeof(StateJump)){
						//verifica swipes laterais primeiro
						if(finalHorizontal > finalVertical){
							if(finalHorizontal > minWign){
								SLIDE_DIRECTION direction = (diffHorizontal > 0) ? SLIDE_DIRECTION.RIGHT : SLIDE_DIRECTION.LEFT;
								OnSlide(direction);
								return;
							}
						}else{
							//depois swipes verticais
							if(finalVertical > minWign){
								// A downward swipe starts nothing, and since it is over 0.06 it
								// also fails the tap test below.
								if(diffVertical > 0){
									OnSlide(SLIDE_DIRECTION.UP);
									return;
								}
							}
						}
					}
					//se não foi nada válido ainda, verifica se ouve um touch
					if(finalHorizontal < minTouch && finalVertical < minTouch){
						OnTouch();
						return;
					}
				}
				return;
			}else{
				// posInitMove is advanced each frame, so deslocamento is a per-frame delta.
				posFinal = posFinalMove = dedo.position;
				deslocamento = Camera.main.ScreenToWorldPoint(posFinalMove).x - Camera.main.ScreenToWorldPoint(posInitMove).x;	
				posInitMove = posFinalMove;
			}
		}else{
			if(SimpleTouchManager.touching){
				// Only the first listed touch is followed; the loop breaks after it.
				for(int i = 0; i < SimpleTouchManager.dedos.Count; i++){
					posInit = posInitMove = posFinal = SimpleTouchManager.dedos[i].position;
					dedoID = SimpleTouchManager.dedos[i].id;
					ZeraElapsedTime(dedoID);
					break;
				}
			}
		}
	}

}
