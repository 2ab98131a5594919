/*
 * Single-player arcade game mode: it sets the menu to return to and passes every override to
 * CNumbersGameMode unchanged.
 */
namespace NumbersGame
{
	using Engine;
	using Engine.Gui;

	//****
	public class CArcadeGameMode : CNumbersGameMode
	{
		//****
		public					CArcadeGameMode(
									CLayerParams param
									) : base(param)
								{
									// The menu layer this mode goes back to; the split-screen
									// subclass sets its own value after this constructor runs.
									ParentMenuName = "SinglePlayerMenu";
								}

		//****
		protected override void	OnOpen(
									object param
									)
								{
									base.OnOpen(param);
								}

		//****
		protected override void	OnClose(
									bool closingAllLayers
									)
								{
									base.OnClose(closingAllLayers);
								}

		//****
		public override void	Update(
									Engine.TTime elapsed
									)
								{
									base.Update(elapsed);
								}

		//****
		public override void	QuitMatch(
									bool closingAllLayers
									)
								{
									base.QuitMatch(closingAllLayers);
								}
	};
};
