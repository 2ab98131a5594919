/*
 * Loading screen that puts the text passed to OnOpen into its Description label.
 */
namespace NumbersGame
{
	using System.Text;
	using Engine;
	using Engine.Gui;

	//****
	public class CLoadingScreen : Engine.Games.CLoadingScreen
	{
		//****
		public								CLoadingScreen(
												CLayerParams param
												) : base (param)
											{
											}

		//****
		protected override void				OnOpen(
												object param
												)
											{
												base.OnOpen(param);
												// A param that is not a string gives an empty
												// StringBuilder, which clears the label.
												ChangeLabelText("Description", new StringBuilder(param as string));
											}

		//****
		protected override void				OnClose(
												bool closingAllLayers
												)
											{
												base.OnClose(closingAllLayers);
											}
	};
};
