/*
 * Challenge menu that starts a new challenge run and asks for confirmation before it replaces
 * saved progress. SavedGame reads the first profile's stage on every access, so both the
 * ContinueGame button and the prompt follow the profile as it is at that moment. Starting closes
 * this menu and opens the challenge game mode at its first match.
 */
namespace NumbersGame
{
	using Engine.Gui;
	using Engine.Gui.API;
	using Engine.Input.API;

	//****
	public class CChallengeMenu : CMenu
	{
		//********
		private bool				SavedGame
									{
										get
										{
											// Profile for controller index 0; with no profile
											// loaded, no saved game is reported.
											CProfileData profileData = ControllerManager.GetProfileData<CProfileData>(0);

											return profileData != null && profileData.ChallengeProgressSaved();
										}
									}

		//****
		public						CChallengeMenu(
										CLayerParams param
										) : base(param)
									{
									}

		//****
		protected override void		OnOpen(
										object param
										)
									{
										RegisterButtonCallback("NewGame", OnNewGame);

										EnableButton("ContinueGame", SavedGame);

										base.OnOpen(null);
									}

		//****
		protected override void		OnClose(
										bool closingAllLayers
										)
									{
										// Clearing the callback on close matches its registration
										// in OnOpen.
										RegisterButtonCallback("NewGame", null);

										base.OnClose(closingAllLayers);
									}

		//****
		private void				OnNewGame()
									{
										if(SavedGame)
										{
											// The dialog receives OnConfirmOverwrite as its
											// callback, so the new run starts from there.
											CDialogParams p = new CDialogParams(OnConfirmOverwrite, null);
											LayerManager.OpenLayer("OverwriteSavedGameDialog", p);
										}
										else
										{
											OnConfirmOverwrite();
										}
									}

		//****
		private void				OnConfirmOverwrite()
									{
										// The menu closes before the game mode layer opens.
										CloseThisLayer();

										CChallengeGameMode.COpenParams p = new CChallengeGameMode.COpenParams
										{
											SelectFirstMatch = true
										};

										LayerManager.OpenLayer("ChallengeGameMode", p);
									}
	};
};
