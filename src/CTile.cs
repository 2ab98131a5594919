/*
 * A single board tile: a number, a window that shows its texture, and a five-state machine that
 * animates it. A new tile starts in Spawning, stays hidden while other tiles finish moving, and
 * then zooms in. Move and Merge are the only ways the board changes its state. Move slides it from
 * Ready. Merge adds the other tile's number and, once the slide time has passed, swaps the texture
 * and plays a short pulse. The board waits for IsReady before starting a slide and uses IsMerging
 * to stop a tile from merging twice.
 */
namespace NumbersGame
{
	using Engine;
	using Engine.Gui;
	using Engine.Logic;
	using Engine.Audio.API;

	//****
	public class CTile
	{
		//****
		/// <summary>
		/// Spawning, then Ready; a slide goes Ready to Moving to Ready, a merge goes Merging to
		/// Blinking to Ready.
		/// </summary>
		private enum	EState
						{
							Spawning,
							Ready,
							Moving,
							Merging,
							Blinking
						}

		//****
		private static int[]			mValidNumbers = new int[]
										{
											2,
											4,
											8,
											16,
											32,
											64,
											128,
											256,
											512,
											1024,
											2048
										};

		//****
		private static string[]			mNumberTextureNames = new string[]
										{
											"gui\\textures\\tiles\\Number2",
											"gui\\textures\\tiles\\Number4",
											"gui\\textures\\tiles\\Number8",
											"gui\\textures\\tiles\\Number16",
											"gui\\textures\\tiles\\Number32",
											"gui\\textures\\tiles\\Number64",
											"gui\\textures\\tiles\\Number128",
											"gui\\textures\\tiles\\Number256",
											"gui\\textures\\tiles\\Number512",
											"gui\\textures\\tiles\\Number1024",
											"gui\\textures\\tiles\\Number2048"
										};

		//****
		private static string[]			mLetterTextureNames = new string[]
										{
											"gui\\textures\\tiles\\LetterA",
											"gui\\textures\\tiles\\LetterB",
											"gui\\textures\\tiles\\LetterC",
											"gui\\textures\\tiles\\LetterD",
											"gui\\textures\\tiles\\LetterE",
											"gui\\textures\\tiles\\LetterF",
											"gui\\textures\\tiles\\LetterG",
											"gui\\textures\\tiles\\LetterH",
											"gui\\textures\\tiles\\LetterI",
											"gui\\textures\\tiles\\LetterJ",
											"gui\\textures\\tiles\\LetterK"
										};

		//****
		private const int				mMoveDurationMSecs = 200;
		/// <summary>
		/// Spawning waits mMoveDurationMSecs before this zoom-in, so a new tile appears only after
		/// the sliding tiles arrive.
		/// </summary>
		private const int				mSpawnDurationMSecs = 250;

		//****
		private CStateMachine			mStateMachine;
		/// <summary>
		/// Start and end of the current slide; the Moving and Merging loops interpolate between
		/// them.
		/// </summary>
		private TVector2				mSourcePosition;
		private TVector2				mTargetPosition;
		private ETileType				mTileType;

		//********
		public int						Number
										{
											get;
											private set;
										}

		//********
		public CWindow					Window
										{
											get;
											private set;
										}

		//****
		public							CTile(
											ETileType tileType,
											TVector2 position
											)
										{
											mTileType = tileType;
											// Min(11, 2) limits the random index to the first two
											// entries, so a new tile is 2 or 4 as long as
											// GetRandomInt(2) returns 0 or 1.
											int r = CMath.GetRandomInt(CMath.Min(mValidNumbers.Length, 2));
											Number = mValidNumbers[r];
											// The texture uses the same index, taken from the
											// letter table or the number table according to
											// mTileType.
											Window = CreateWindow(position, TextureNames[r]);
											// Stays hidden until the Spawning loop passes the move
											// delay.
											Window.Visible = false;

											mSourcePosition = position;
											mTargetPosition = position;

											mStateMachine = new CStateMachine();

											mStateMachine.AddState(
												new TState(
													(int)EState.Spawning,
													new TState.EnterCallback(OnEnterSpawningState),
													new TState.LoopCallback(OnLoopSpawningState),
													new TState.LeaveCallback(OnLeaveSpawningState)
													)
												);

											mStateMachine.AddState(
												new TState(
													(int)EState.Ready,
													new TState.EnterCallback(OnEnterReadyState),
													new TState.LoopCallback(OnLoopReadyState),
													new TState.LeaveCallback(OnLeaveReadyState)
													)
												);

											mStateMachine.AddState(
												new TState(
													(int)EState.Moving,
													new TState.EnterCallback(OnEnterMovingState),
													new TState.LoopCallback(OnLoopMovingState),
													new TState.LeaveCallback(OnLeaveMovingState)
													)
												);

											mStateMachine.AddState(
												new TState(
													(int)EState.Merging,
													new TState.EnterCallback(OnEnterMergingState),
													new TState.LoopCallback(OnLoopMergingState),
													new TState.LeaveCallback(OnLeaveMergingState)
													)
												);

											mStateMachine.AddState(
												new TState(
													(int)EState.Blinking,
													new TState.EnterCallback(OnEnterBlinkingState),
													new TState.LoopCallback(OnLoopBlinkingState),
													new TState.LeaveCallback(OnLeaveBlinkingState)
													)
												);

											// Every tile starts in Spawning, so IsReady is false
											// until its zoom-in ends.
											mStateMachine.Begin((int)EState.Spawning);

											return;
										}

		//****
		private CWindow					CreateWindow(
											TVector2 position,
											string textureName
											)
										{
											CWindowParams p = new CWindowParams
											{
												TextureName = textureName,
												Position = position.ToXnaVector2()
											};

											return new CWindow(p);
										}

		//****
		private string[]				TextureNames
										{
											get
											{
												// Both tables run parallel to mValidNumbers: index 0
												// is the texture for 2 and index 10 the texture for
												// 2048.
												return (mTileType == ETileType.Letters) ? (mLetterTextureNames) : (mNumberTextureNames);
											}
										}

		//****
		private string					FindTextureName(
											int number
											)
										{
											string result = null;

											// Returns null for any number not in mValidNumbers,
											// such as 4096; the caller then keeps the old texture.
											for(int i = 0, n = CMath.Min(mValidNumbers.Length, TextureNames.Length); i < n && result == null; i++)
											{
												if(mValidNumbers[i] == number)
												{
													result = TextureNames[i];
												}
											}

											return result;
										}

		//****
		public void						Move(
											TVector2 destination
											)
										{
											// Ignored unless the tile is Ready, so a tile that is
											// spawning, moving or merging keeps its current path.
											if (mStateMachine.CurrentStateId == (int)EState.Ready)
											{
												mTargetPosition = destination;

												mStateMachine.ChangeState((int)EState.Moving);
											}
										}

		//****
		public void						Merge(
											CTile other
											)
										{
											if(other != null)
											{
												// In any state other than Ready or Moving the merge
												// is ignored and Number does not change.
												switch(mStateMachine.CurrentStateId)
												{
													case (int)EState.Ready:
														// A Ready target stays put: source and target both
														// become its current position, so the Merging loop
														// holds it still for the slide time while the other
														// tile arrives. Number grows at once, but the
														// texture changes only when Merging ends.
														Number += other.Number;
														mSourcePosition = new TVector2(Window.Position);
														mTargetPosition = mSourcePosition;
														mStateMachine.ChangeState((int)EState.Merging);
														break;
													case (int)EState.Moving:
														// A Moving target keeps its source and target and
														// finishes its own slide during Merging.
														Number += other.Number;	
														mStateMachine.ChangeState((int)EState.Merging);
														break;
												}
											}
										}

		//****
		public void						Update(
											TTime elapsed
											)
										{
											mStateMachine.Update(elapsed);
										}

		//********
		public bool						IsReady
										{
											get
											{
												return mStateMachine.CurrentStateId == (int)EState.Ready;
											}
										}

		//********
		public bool						IsMerging
										{
											get
											{
												// Blinking counts too, so a tile that has just
												// merged cannot merge again until it is Ready.
												return (mStateMachine.CurrentStateId == (int)EState.Merging) || (mStateMachine.CurrentStateId == (int)EState.Blinking);
											}
										}

		//****
		private void					OnEnterSpawningState()
										{
											Window.Visible = false;
										}

		//****
		private int						OnLoopSpawningState(
											TTime elapsed
											)
										{
											EState result = EState.Spawning;

											int elapsedMsecs = mStateMachine.CurrentStateLoopTime.Milliseconds;

											// Timeline from state entry: hidden for the first 200
											// ms, then a zoom from 0.05 to 1 over 250 ms, and
											// Ready after 450 ms. At 325 ms, p = (325 - 200) / 250
											// = 0.5.
											if(elapsedMsecs > mMoveDurationMSecs + mSpawnDurationMSecs)
											{
												result = EState.Ready;
											}
											else if(elapsedMsecs > mMoveDurationMSecs)
											{
												float p = (elapsedMsecs - mMoveDurationMSecs) / (float)(mSpawnDurationMSecs);

												// The lower clamp keeps the first visible frames at
												// 0.05 instead of zero.
												Window.ZoomFactor = CMath.Clamp(p, 0.05f, 1.0f);

												Window.Visible = true;
											}

											return (int)result;
										}

		//****
		private void					OnLeaveSpawningState()
										{
											// Leaves the state at full size and visible even if
											// the last loop frame fell short of p = 1.
											Window.ZoomFactor = 1.0f;
											Window.Visible = true;
										}

		//****
		private void					OnEnterReadyState()
										{

										}

		//****
		private int						OnLoopReadyState(
											TTime elapsed
											)
										{
											EState result = EState.Ready;

											return (int)result;
										}

		//****
		private void					OnLeaveReadyState()
										{

										}

		//****
		private void					OnEnterMovingState()
										{
											// The slide starts from wherever the window is now.
											mSourcePosition = new TVector2(Window.Position);
										}

		//****
		private int						OnLoopMovingState(
											TTime elapsed
											)
										{
											EState result = EState.Moving;

											TTime movingTime = mStateMachine.CurrentStateLoopTime;

											if (movingTime.Milliseconds > mMoveDurationMSecs)
											{
												// Snaps to the exact target once the time runs out.
												Window.Position = mTargetPosition.ToXnaVector2();

												result = EState.Ready;
											}
											else
											{
												// Fraction of the 200 ms slide: after 100 ms, p =
												// 0.1 / 0.2 = 0.5, halfway between source and
												// target.
												float p = CMath.Clamp(mStateMachine.CurrentStateLoopTime.FloatSeconds / (mMoveDurationMSecs / 1000.0f), 0.0f, 1.0f);

												Window.Position = mSourcePosition.Lerp(mTargetPosition, p).ToXnaVector2();
											}

											return (int)result;
										}

		//****
		private void					OnLeaveMovingState()
										{
										}

		//****
		private void					OnEnterMergingState()
										{

										}

		//****
		private int						OnLoopMergingState(
											TTime elapsed
											)
										{
											EState result = EState.Merging;

											TTime mergingTime = mStateMachine.CurrentStateLoopTime;

											// Merging lasts as long as a slide, so the merged-away
											// tile, which moves for the same 200 ms, reaches this
											// cell before the texture swaps.
											if(mergingTime.Milliseconds > mMoveDurationMSecs)
											{
												result = EState.Blinking;
											}
											else
											{
												float p = CMath.Clamp(mStateMachine.CurrentStateLoopTime.FloatSeconds / (mMoveDurationMSecs / 1000.0f), 0.0f, 1.0f);

												Window.Position = mSourcePosition.Lerp(mTargetPosition, p).ToXnaVector2();
											}

											return (int)result;
										}

		//****
		private void					OnLeaveMergingState()
										{
											// Snaps to the target and shows the texture for the
											// new Number.
											Window.Position = mTargetPosition.ToXnaVector2();

											string textureName = FindTextureName(Number);

											if(textureName != null)
											{
												Window.TextureName = textureName;
											}
										}

		//****
		private void					OnEnterBlinkingState()
										{

										}

		//****
		private int						OnLoopBlinkingState(
											TTime elapsed
											)
										{
											EState result = EState.Blinking;

											int elapsedMsecs = mStateMachine.CurrentStateLoopTime.Milliseconds;

											if (elapsedMsecs > mSpawnDurationMSecs)
											{
												result = EState.Ready;
											}
											else
											{
												float p = CMath.Clamp(elapsedMsecs / (float)(mSpawnDurationMSecs), 0.0f, 1.0f);

												// A pulse over 250 ms: the zoom rises to 1.1 at 125
												// ms, where p * Pi is Pi / 2, and returns to 1.
												Window.ZoomFactor = 1.0f + CMath.Sin(p * CMath.Pi) * 0.1f;
											}

											return (int)result;
										}

		//****
		private void					OnLeaveBlinkingState()
										{
											// Resets the zoom so the tile rests at normal size.
											Window.ZoomFactor = 1.0f;
										}
	};
};
