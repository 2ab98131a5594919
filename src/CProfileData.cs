/*
 * Per-user profile data for the numbers game: the challenge stage reached and the best classic
 * score. SaveData and LoadData write and read both values as 32-bit integers in the same order, so
 * the two methods must change together. ChallengeProgressSaved reports whether the stage has moved
 * past zero.
 */
namespace NumbersGame
{
	using System.IO;
	using Engine.Games.Sports;
	using Engine;

	//****
	public class CProfileData : CCommonProfileData
	{
		//********
		public		int				ChallengeModeStage
									{
										get;
										set;
									}

		//********
		public		int				BestScoreClassic
									{
										get;
										private set;
									}

		//****
		public						CProfileData(
										string userName
										) : base(userName)
									{
										ChallengeModeStage = 0;
										BestScoreClassic = 0;
									}

		//****
		public		void			StoreMatchResult(
										int matchIndex,
										int score,
										TTime timeLeft
										)
									{
										// Keeps the highest score seen; a lower or equal score
										// leaves it unchanged.
										if(score > BestScoreClassic)
										{
											BestScoreClassic = score;
										}
									}

		//****
		protected	override void	SaveData(
										BinaryWriter writer
										)
									{
										if (writer != null)
										{
											// This order must match LoadData: stage first, then
											// best score.
											writer.Write(ChallengeModeStage);
											writer.Write(BestScoreClassic);
										}
									}

		//****
		protected	override void	LoadData(
										BinaryReader reader
										)
									{
										if (reader != null)
										{
											// Reads the two Int32 values in the order SaveData
											// wrote them.
											ChallengeModeStage = reader.ReadInt32();
											BestScoreClassic = reader.ReadInt32();
										}
									}

		//****
		public						bool ChallengeProgressSaved()
									{
										// Progress is saved once a level past the first is
										// reached.
										return ChallengeModeStage > 0;
									}
	};
};
