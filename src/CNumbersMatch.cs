/*
 * Match type for the numbers game, built on the engine's CMatch. It keeps the custom property set
 * from its CMatchParams, and at the final loading step it runs InitBaskets and InitRacks after the
 * base step. Every other state hook passes to the base class. The objective counts as achieved as
 * soon as any local player reports TargetScoreReached.
 */
namespace NumbersGame
{
	using Engine;
	using Engine.Games;
	using Engine.Logic;
	using Engine.Games.Sports;

	//****
	public class CNumbersMatch : CMatch
	{
		//********
		private CPropertyParser				mMatchProperties;

		//****
		public								CNumbersMatch(
												CMatchParams param
												) : base(param)
											{
												// Read once here; InitRacks looks up its values by
												// name in this set.
												mMatchProperties = param.GetCustomProperties();
											}

		//****
		protected override void				Update(
												TTime elapsed
												)
											{
												base.Update(elapsed);
											}

		//****
		protected override void				OnFinalLoadingStep()
											{
												base.OnFinalLoadingStep();

												InitBaskets();
												InitRacks();
											}

		//****
		private void						InitRacks()
											{
												string[] basketDummyNames = mMatchProperties.GetStringArrayProperty("BasketDumies");
												float rackOffset = mMatchProperties.GetFloatProperty("RackOffset");
												float[] ballShootVelocities = mMatchProperties.GetFloatArrayProperty("BallShootVelocities");

												for (int i = 0; i < LocalPlayersCount; i++)
												{
													CLocalPlayer lp = GetLocalPlayer(i) as CLocalPlayer;
												}
											}

		//****
		private void						InitBaskets()
											{
											}

		//****
		protected override void				OnEnterPlayingState()
											{
												base.OnEnterPlayingState();
											}

		//****
		protected override void				OnPeriodTimerUpdate(
												TTime periodTimer
												)
											{
												base.OnPeriodTimerUpdate(periodTimer);
											}

		//****
		protected override void				OnEnterFinishingState()
											{
												base.OnEnterFinishingState();
											}

		//****
		protected override void				OnEnterResultsState()
											{
												base.OnEnterResultsState();
											}

		//****
		protected override void				Restart()
											{
												base.Restart();
											}

		//********
		protected override bool				ObjectiveAchieved
											{
												get
												{
													// Stops at the first local player that reached its
													// target. A player that is not a CLocalPlayer counts
													// as not having reached it.
													bool result = false;

													for (int i = 0; i < LocalPlayersCount && !result; i++)
													{
														CLocalPlayer localPlayer = GetLocalPlayer(i) as CLocalPlayer;

														result = localPlayer != null && localPlayer.TargetScoreReached;
													}

													return result;
												}
											}
	};
};
