/*
 * Score board layer built on CScoreBoardLayer. It supplies the display formats, the scroll delay
 * and the window names for its arrows and titles. Accept closes the layer and the Y button
 * switches between the local and global lists, each after the base handler runs. UpdateTitle shows
 * the title of the current list and the hint for switching to the other one.
 */
namespace NumbersGame
{
	using Engine;
	using Engine.Gui;
	using Engine.Games;
	using Engine.Input;

	//****
	public class CScoreBoardScreen : CScoreBoardLayer
	{
		//****
		public				CScoreBoardScreen(
								CLayerParams param
								) : base(param)
							{
								// Delay between scroll steps.
								ScrollingDelay = TTime.FromMilliseconds(70);
								// Composite format strings: column 0 right-aligned in 3
								// characters, column 1 left-aligned in 16, and the score
								// right-aligned in 9. The time format leaves its last column
								// unpadded.
								ScoreDisplayFormat = "{0,3}  {1,-16}  {2,9}";
								TimeDisplayFormat = "{0,3}  {1,-16}  {2}";
								ScoreBoardDescriptionLabel = "Description";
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

									// Forces a full garbage collection after the layer has closed.
									System.GC.Collect();
								}

		//****
		public override void	Update(
									TTime elapsed
									)
								{
									base.Update(elapsed);
								}

		//****
		protected override void	OnAccept(
									TAction action,
									EControllerId controllerId
									)
								{
									base.OnAccept(action, controllerId);

									CloseThisLayer();
								}

		//****
		protected override void	OnYButtonPressed(
									TAction action,
									EControllerId controllerId
									)
								{
									base.OnYButtonPressed(action, controllerId);

									ToggleLocalGlobal();
								}

		//****
		protected override void	ShowUpArrow(
									bool show
									)
								{
									// HideWindow takes whether to hide, so show is inverted.
									HideWindow("UpArrow", !show);
								}

		//****
		protected override void	ShowDownArrow(
									bool show
									)
								{
									HideWindow("DownArrow", !show);
								}

		//****
		protected override void	UpdateTitle(
									bool showingGlobal
									)
								{
									HideWindow("GlobalTitle", !showingGlobal);
									HideWindow("LocalTitle", showingGlobal);
									// The toggle hint names the list that is not shown:
									// ToggleLocal while global scores show, ToggleGlobal
									// otherwise.
									HideWindow("ToggleLocal", !showingGlobal);
									HideWindow("ToggleGlobal", showingGlobal);
									// FullVersion appears only on the global list in the demo
									// version.
									HideWindow("FullVersion", !showingGlobal || !CPlatform.IsDemoVersion);
								}
	};
};
