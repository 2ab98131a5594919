/*
 * Split-screen variant of the classic mode: it returns to the local multiplayer menu, marks itself
 * as split-screen and allows several cameras only while it is open.
 */
namespace NumbersGame
{
	using Engine;
	using Engine.Gui;
	using Engine.Graphics.API;

	//****
	public class CSplitScreenClassicGameMode : CClassicGameMode
	{
		//****
		public					CSplitScreenClassicGameMode(
									CLayerParams param
									) : base(param)
								{
									ParentMenuName = "LocalMultiplayerMenu";
									IsSplitScreen = true;
								}

		//****
		protected override void	OnOpen(
									object param
									)
								{
									base.OnOpen(param);
									// Set after the base open and cleared after the base close, so
									// multiple cameras are allowed only between those two calls.
									CameraManager.AllowMultipleCameras = true;
								}

		//****
		protected override void	OnClose(
									bool closingAllLayers
									)
								{
									base.OnClose(closingAllLayers);
									CameraManager.AllowMultipleCameras = false;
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
