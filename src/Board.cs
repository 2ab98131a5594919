/*
 * Keeps a square grid of tiles, slides them in four directions, merges equal neighbours, and
 * tracks the score, the highest number and whether any move is left. OnOpen and Restart build a
 * background cell for every position and spawn two tiles. Each slide walks the rows or columns
 * starting next to the target edge and moves tiles cell by cell through mTiles. Tiles that merge
 * away go to mRemovableTiles until their animation ends. A slide asked for while tiles still
 * animate is stored in mCommand and run from Update once every tile is ready; Update also
 * recomputes IsBlocked each frame.
 */
namespace NumbersGame
{
	using Engine;
	using Engine.Gui;
	using Engine.Audio.API;

	public class CBoard : CLayer, IBoard
	{
		//****
		private enum						ECommand
											{
												/// <summary>
												/// None means no slide is waiting; the other two
												/// values tell RunCommand which board slide to replay
												/// with the stored first and step.
												/// </summary>
												None,
												SlideVertically,
												SlideHorizontally
											};

		//****
		/// <summary>
		/// A slide waiting to run: which axis, the first row or column to visit, and the direction
		/// of the walk (+1 or -1).
		/// </summary>
		private struct						TCommand
											{
												public ECommand mId;
												public int mFirst;
												public int mStep;
											};

		//****
		private CTile[ , ]					mTiles;
		/// <summary>
		/// Tiles that merged into another tile. They are no longer in mTiles, but they are still
		/// updated and drawn until their slide onto the merge target ends, and then Update removes
		/// them.
		/// </summary>
		private CArray<CTile>				mRemovableTiles;
		private CBoardParams				mParams;
		/// <summary>
		/// One background window per cell, Length * Length in all; ClearTiles removes them and
		/// Restart builds them again.
		/// </summary>
		private CArray<CWindow>				mEmptyTiles;
		private ETileType					mTileType;
		/// <summary>
		/// Holds at most one pending slide; SlideBoardVertically and SlideBoardHorizontally fill it
		/// only when it is empty.
		/// </summary>
		private TCommand					mCommand;

		//********
		public bool							IsBlocked
											{
												get; private set;
											}

		//********
		public int							Score
											{
												get; private set;
											}

		//********
		public int							HighestNumber
											{
												get; private set;
											}

		//****
		public								CBoard(
												CLayerParams param
												) : base(param)
											{
												// mParams and mTiles stay null until OnOpen receives
												// a CBoardParams.
												mRemovableTiles = new CArray<CTile>();
												mEmptyTiles = new CArray<CWindow>();
												IsBlocked = false;
												Score = 0;
												HighestNumber = 0;
												mCommand = new TCommand
												{
													mId = ECommand.None
												};

											}

		//****
		private bool						ValidIndex(
												int x,
												int y
												)
											{
												return x >= 0 && y >= 0 && x < mParams.Length && y < mParams.Length;
											}

		//****
		private TVector2					GetTilePosition(
												int x,
												int y
												)
											{
												// Each cell sits TileSize times its index away from
												// the origin: with origin (100, 50) and TileSize 64,
												// cell (2, 1) is at (228, 114).
												return new TVector2(
													mParams.OriginX + x * mParams.TileSize,
													mParams.OriginY + y * mParams.TileSize
													);
											}

		//****
		private void						InitEmptyTiles()
											{
												// Creates Length * Length background windows in
												// x-major order, at the same positions the tiles
												// use.
												for (int x = 0; x < mParams.Length; x++)
												{
													for (int y = 0; y < mParams.Length; y++)
													{
														CWindowParams p = new CWindowParams
														{
															TextureName = "gui\\textures\\tiles\\empty",
															Position = GetTilePosition(x, y).ToXnaVector2()
														};
														
														CWindow w = new CWindow(p);

														mEmptyTiles.Add(w);
														AddWindow(w);
													}
												}
											}

		//****
		protected override void				OnOpen(
												object param
												)
											{
												base.OnOpen(param);

												IsBlocked = false;
												Score = 0;
												HighestNumber = 0;

												mCommand.mId = ECommand.None;

												// A param that is not a CBoardParams leaves mParams
												// null, and the board gets no grid and no tiles.
												mParams = (param as CBoardParams);

												if (mParams != null)
												{
													mTileType = mParams.TileType;
													mTiles = new CTile[mParams.Length, mParams.Length];

													InitEmptyTiles();

													// Every game starts with two tiles in random empty
													// cells.
													for (int i = 0; i < 2; i++)
													{	
														SpawnTile();
													}
												}
											}

		//****
		protected override void				OnClose(
												bool closingAllLayers
												)
											{
												base.OnClose(closingAllLayers);

												ClearTiles();
											}

		//****
		public void							Restart()
											{
												// ClearTiles also removes the background cells, so
												// they are built again before the two starting tiles
												// spawn.
												ClearTiles();

												IsBlocked = false;
												Score = 0;
												HighestNumber = 0;

												mCommand.mId = ECommand.None;

												InitEmptyTiles();

												for (int i = 0; i < 2; i++)
												{
													SpawnTile();
												}
											}

		//****
		private void						ClearTiles()
											{
												// Removes from the layer the windows of grid tiles,
												// of tiles still finishing a merge and of background
												// cells, and then empties all three collections.
												for(int y = 0; y < mParams.Length; y++)
												{
													for(int x = 0; x < mParams.Length; x++)
													{
														if(mTiles[x, y] != null)
														{
															RemoveWindow(mTiles[x, y].Window);
															mTiles[x, y] = null;
														}
													}
												}

												for(int i = 0; i < mRemovableTiles.Size; i++)
												{
													RemoveWindow(mRemovableTiles.Get(i).Window);
												}

												mRemovableTiles.Clear();

												for (int i = 0; i < mEmptyTiles.Size; i++)
												{
													RemoveWindow(mEmptyTiles.Get(i));
												}

												mEmptyTiles.Clear();
											}

		//****
		public int							CountEmptyTiles()
											{
												int count = 0;

												for (int y = 0; y < mParams.Length; y++)
												{
													for (int x = 0; x < mParams.Length; x++)
													{
														if(mTiles[x,y] == null)
														{
															count++;
														}
													}
												}

												return count;
											}

		//****
		private void						SpawnTile()
											{
												int count = CountEmptyTiles();

												if(count > 0)
												{
													// Chooses the r-th empty cell in x-major order: r
													// drops by one at each empty cell and the tile goes
													// where r is zero, and both loops stop once r is
													// negative. With empty cells (0,2), (1,0) and (3,3)
													// and r = 1, the tile lands at (1,0). A full board
													// gets no new tile.
													for(int r = CMath.GetRandomInt(count), x = 0; x < mParams.Length && r >= 0; x++)
													{
														for (int y = 0; y < mParams.Length && r >= 0; y++)
														{
															if(mTiles[x,y] == null)
															{
																if (r == 0)
																{
																	CTile tile = new CTile(
																		mTileType,
																		GetTilePosition(x, y)
																		);

																	mTiles[x, y] = tile;
																	AddWindow(tile.Window);
																}

																r--;
															}
														}
													}
												}
											}

		//****
		public override void				Update(
												TTime elapsed
												)
											{
												base.Update(elapsed);

												for (int y = 0; y < mParams.Length; y++)
												{
													for (int x = 0; x < mParams.Length; x++)
													{
														if (mTiles[x, y] != null)
														{
															mTiles[x, y].Update(elapsed);
														}
													}
												}

												// Ensures the merge sound plays once per frame,
												// however many merged tiles finish together.
												bool firstMerging = false;

												for(int i = 0; i < mRemovableTiles.Size; i++)
												{
													CTile tile = mRemovableTiles.Get(i);

													tile.Update(elapsed);

													if(tile.IsReady)
													{
														// i-- keeps the index on the element that shifts
														// into the freed slot.
														mRemovableTiles.RemoveAt(i--);
														RemoveWindow(tile.Window);

														if(!firstMerging)
														{
															PlayMergeSound();
															firstMerging = true;
														}
													}
												}

												// The board is blocked only when nothing animates,
												// no merged tile is waiting, no cell is empty and no
												// direction has a tile that can move or merge.
												IsBlocked = AllTilesReady() && mRemovableTiles.Size == 0 && CountEmptyTiles() == 0 && !CanSlideBoard();

												// A queued slide runs on the first frame after every
												// tile is Ready.
												if(!IsBlocked && AllTilesReady())
												{
													RunCommand();
												}

												return;
											}

		//********
		public bool							IsReady
											{
												get
												{
													// Also waits for the tiles that merged away, not
													// just those in the grid.
													return AllTilesReady() && mRemovableTiles.Size == 0;
												}
											}

		//****
		private bool						AllTilesReady()
											{
												// Stops scanning at the first tile that is not
												// Ready; an empty grid counts as ready.
												bool result = true;
												for (int y = 0; y < mParams.Length && result; y++)
												{
													for (int x = 0; x < mParams.Length && result; x++)
													{
														if (mTiles[x, y] != null)
														{
															result = mTiles[x, y].IsReady;
														}
													}
												}
												return result;
											}

		//****
		private void						RunCommand()
											{
												// Update calls this only when all tiles are ready,
												// so the replayed slide runs at once instead of
												// queueing again; the queue is cleared after it.
												if(mCommand.mId == ECommand.SlideVertically)
												{
													SlideBoardVertically(mCommand.mFirst, mCommand.mStep);
													mCommand.mId = ECommand.None;
												}
												else if(mCommand.mId == ECommand.SlideHorizontally)
												{
													SlideBoardHorizontally(mCommand.mFirst, mCommand.mStep);
													mCommand.mId = ECommand.None;
												}
											}

		//****
		public void							SlideUp()
											{
												// Up walks rows from 1 to Length-1 and moves each
												// tile toward row 0; row 0 is skipped because it
												// cannot go further. Starting next to the edge lets
												// the nearer tiles settle first, so the farther ones
												// stop against them or merge into them.
												SlideBoardVertically(1, 1);
											}

		//****
		public void							SlideDown()
											{
												// Down is the mirror of up: it starts at row
												// Length-2 and moves tiles toward row Length-1.
												SlideBoardVertically(mParams.Length - 2, -1);
											}

		//****
		public void							SlideLeft()
											{
												// Left and right follow the same pattern along x,
												// toward column 0 and toward column Length-1.
												SlideBoardHorizontally(1, 1);
											}

		//****
		public void							SlideRight()
											{
												SlideBoardHorizontally(mParams.Length - 2, -1);
											}

		//****
		private bool						CanSlideBoard()
											{
												// Tries the same four first/step pairs that SlideUp,
												// SlideDown, SlideLeft and SlideRight use.
												return
													CanSlideBoardVertically(1, 1) ||
													CanSlideBoardVertically(mParams.Length - 2, -1) ||
													CanSlideBoardHorizontally(1, 1) ||
													CanSlideBoardHorizontally(mParams.Length - 2, -1);
											}

		//****
		private bool						CanSlideBoardVertically(
												int first,
												int step
												)
											{
												bool result = false;

												// Returns false while any tile is animating.
												// Checking only the adjacent cell is enough, because
												// a tile can move in a direction exactly when its
												// neighbour that way is empty or holds an equal
												// number that is not merging.
												if (AllTilesReady())
												{
													for (int x = 0; x < mParams.Length && !result; x++)
													{
														for (int y = first; y >= 0 && y < mParams.Length && !result; y += step)
														{
															// step sets the order of the walk; -step is the
															// direction the tiles travel.
															result = CanSlideTileVertically(x, y, -step);
														}
													}
												}

												return result;
											}

		//****
		private bool						CanSlideBoardHorizontally(
												int first,
												int step
												)
											{
												bool result = false;

												if (AllTilesReady())
												{
													for (int y = 0; y < mParams.Length && !result; y++)
													{
														for (int x = first; x >= 0 && x < mParams.Length && !result; x += step)
														{
															result = CanSlideTileHorizontally(x, y, -step);
														}
													}
												}

												return result;
											}

		//****
		private void						SlideBoardVertically(
												int first,
												int step
												)
											{
												// While tiles still animate, the slide is stored for
												// Update to replay. If another slide is already
												// waiting, this one is dropped.
												if (AllTilesReady())
												{
													bool result = false;

													for (int x = 0; x < mParams.Length; x++)
													{
														for (int y = first; y >= 0 && y < mParams.Length; y += step)
														{
															// |= keeps sliding every tile even after one has
															// already moved.
															result |= SlideTileVertically(x, y, -step);
														}
													}

													// A new tile spawns only when at least one tile
													// moved or merged, so a slide that changes nothing
													// plays no sound and adds no tile.
													if(result)
													{
														PlaySlideSound();
														SpawnTile();
													}
												}
												else if(mCommand.mId == ECommand.None)
												{
													mCommand.mId = ECommand.SlideVertically;
													mCommand.mFirst = first;
													mCommand.mStep = step;
												}
											}

		//****
		private void						SlideBoardHorizontally(
												int first,
												int step
												)
											{
												// Works like SlideBoardVertically with x and y
												// swapped.
												if(AllTilesReady())
												{
													bool result = false;

													for (int y = 0; y < mParams.Length; y++)
													{
														for(int x = first; x >= 0 && x < mParams.Length; x += step)
														{
															result |= SlideTileHorizontally(x, y, -step);
														}
													}

													if(result)
													{
														PlaySlideSound();
														SpawnTile();
													}
												}
												else if(mCommand.mId == ECommand.None)
												{
													mCommand.mId = ECommand.SlideHorizontally;
													mCommand.mFirst = first;
													mCommand.mStep = step;
												}
											}

		//****
		private bool						SlideTileVertically(
												int x,
												int y,
												int step
												)
											{
												// Moves the tile at (x, y) one cell at a time in
												// direction step, updating mTiles at each empty
												// cell, until it reaches the edge or another tile.
												// Returns true if the tile moved or merged.
												bool result = false;

												if(mTiles[x,y] != null)
												{
													TVector2 destination = new TVector2();

													bool reachedObstacle = false;

													CTile tile = mTiles[x, y];

													for (int fy = y + step; fy >= 0 && fy < mParams.Length && !reachedObstacle; fy += step)
													{
														if (mTiles[x, fy] == null)
														{
															mTiles[x, fy] = tile;
															mTiles[x, fy - step] = null;

															result = true;

															destination = GetTilePosition(x, fy);
														}
														else
														{
															reachedObstacle = true;

															if (mTiles[x, fy].Number == tile.Number && !mTiles[x, fy].IsMerging)
															{
																// The target here is Ready or Moving, because a
																// slide starts only when all tiles are ready and the
																// new tile spawns after the loop; Merge therefore
																// adds the number.
																mTiles[x, fy].Merge(tile);
																// The score grows by the merged value, so merging
																// two 4s adds 8.
																Score += mTiles[x, fy].Number;

																HighestNumber = CMath.Max(HighestNumber, mTiles[x, fy].Number);

																mTiles[x, fy - step] = null;

																result = true;

																destination = GetTilePosition(x, fy);

																// The moving tile leaves the grid and stays in
																// mRemovableTiles until its slide onto the target
																// ends.
																mRemovableTiles.Add(tile);
															}
														}
													}
													
													if(result)
													{
														RemoveWindow(tile.Window);
														AddWindow(tile.Window);
														// destination is the last empty cell reached, or the
														// cell of the merge target.
														tile.Move(destination);
													}
												}

												return result;
											}

		//****
		private bool						SlideTileHorizontally(
												int x,
												int y,
												int step
												)
											{
												bool result = false;

												if (mTiles[x, y] != null)
												{
													TVector2 destination = new TVector2();

													bool reachedObstacle = false;

													CTile tile = mTiles[x, y];

													for (int fx = x + step; fx >= 0 && fx < mParams.Length && !reachedObstacle; fx += step)
													{
														if (mTiles[fx, y] == null)
														{
															mTiles[fx, y] = tile;
															mTiles[fx - step, y] = null;

															result = true;

															destination = GetTilePosition(fx, y);
														}
														else
														{
															reachedObstacle = true;

															// A tile that has already merged in this slide
															// cannot take a second merge. In the row 2, 2, 4
															// slid left, the second 2 merges into the first and
															// makes 4, and the old 4 then stops beside it
															// instead of making 8.
															if (mTiles[fx, y].Number == tile.Number && !mTiles[fx, y].IsMerging)
															{
																mTiles[fx, y].Merge(tile);
																Score += mTiles[fx, y].Number;

																HighestNumber = CMath.Max(HighestNumber, mTiles[fx, y].Number);

																mTiles[fx - step, y] = null;

																result = true;

																destination = GetTilePosition(fx, y);

																mRemovableTiles.Add(tile);
															}
														}
													}

													if (result)
													{
														RemoveWindow(tile.Window);
														AddWindow(tile.Window);
														tile.Move(destination);
													}
												}

												return result;
											}

		//****
		private bool						CanSlideTileVertically(
												int x,
												int y,
												int step
												)
											{
												// Looks only one cell ahead in direction step; a
												// neighbour outside the grid gives false.
												bool result = false;

												if (mTiles[x, y] != null)
												{
													int fy = y + step;

													if (fy >= 0 && fy < mParams.Length)
													{
														result = mTiles[x, fy] == null || (mTiles[x, fy].Number == mTiles[x, y].Number && !mTiles[x, fy].IsMerging);
													}
												}

												return result;
											}

		//****
		private bool						CanSlideTileHorizontally(
												int x,
												int y,
												int step
												)
											{
												bool result = false;

												if(mTiles[x, y] != null)
												{
													int fx = x + step;

													if (fx >= 0 && fx < mParams.Length)
													{
														result = mTiles[fx, y] == null || (mTiles[fx, y].Number == mTiles[x, y].Number && !mTiles[fx, y].IsMerging);
													}
												}

												return result;
											}

		//****
		private void						PlaySlideSound()
											{
												SoundPlayer.PlaySound("Slide");
											}

		//****
		private void						PlayMergeSound()
											{
												SoundPlayer.PlaySound("Merge");
											}
	};

	//****
	public class CBoardParams
	{
		//********
		public int						Length
										{
											// Cells per side; the grid is Length by Length.
											get;
											set;
										}

		//********
		public int						TileSize
										{
											// Distance between neighbouring cell positions, in the
											// same units as OriginX and OriginY.
											get;
											set;
										}

		//********
		public int						OriginX
										{
											// OriginX and OriginY give the position of cell (0,
											// 0).
											get;
											set;
										}

		//********
		public int						OriginY
										{
											get;
											set;
										}

		//********
		public ETileType				TileType
										{
											// Letters selects the letter textures in CTile; any
											// other value uses the number textures.
											get;
											set;
										}
	};
};
