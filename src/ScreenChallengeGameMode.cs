namespace NumbersGame
{
	using Engine;
	using Engine.Gui;
	using Engine.Games;
	using Engine.Input.API;
	using Engine.Games.Sports;
};
