/*
 * Drives the save storage directly from test code, without starting the game. Each test begins
 * with GameRun.Reset, so nobody is signed in and the save folder is new and empty. The storage
 * device completes every Begin/End pair at once, so each SaveGame or LoadGame call has already set
 * isFinished, isSuccessful and infoText when it returns. The tests cover a round trip, a missing
 * sign-in, a device that went away, a file that cannot be written or read, and a missing save.
 */
using GameManager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace FatSheep.Tests
{
    public class DStorageTests
    {
        [Fact]
        public void SavesAndLoadsBackThroughTheStorageDevice()
        {
            GameRun.Reset();
            // Signing pad One in first lets the save go ahead.
            Guide.ShowSignIn(1, false);
            DStorage storage = new DStorage();
            SaveGameData data = new SaveGameData { totalSheepRescued = 7, rescuedInLevels = new[] { 3, 0, 2 }, showWorldIntro = true };

            storage.SaveGame(data, PlayerIndex.One);
            Assert.True(storage.isFinished && storage.isSuccessful);
            Assert.Equal("Finished Saving.", storage.infoText);

            // A second instance shares no state with the first, so its load has to read the file
            // written above.
            DStorage other = new DStorage();
            other.LoadGame(PlayerIndex.One);
            Assert.True(other.isFinished && other.isSuccessful);
            Assert.Equal(7, other.saveData.totalSheepRescued);
            Assert.Equal(new[] { 3, 0, 2 }, other.saveData.rescuedInLevels);
            Assert.True(other.saveData.showWorldIntro);
        }

        [Fact]
        public void NotSignedInAsksForSignInThenTheNextCallSaves()
        {
            GameRun.Reset();
            DStorage storage = new DStorage();

            // With nobody signed in, the call finishes at once without success.
            storage.SaveGame(new SaveGameData(), PlayerIndex.One);
            Assert.True(storage.isFinished);
            Assert.False(storage.isSuccessful);
            Assert.Equal("Try again after signing in.", storage.infoText);

            // The test signs nobody in, and this call still succeeds.
            storage.SaveGame(new SaveGameData(), PlayerIndex.One);
            Assert.True(storage.isSuccessful);
        }

        [Fact]
        public void ADeviceThatWentAwayIsDroppedAndTheNextSaveChoosesAgain()
        {
            // Reset returns the folder it sets as XDG_DATA_HOME, under which local application
            // data, and so SavedGames, lives here.
            string home = GameRun.Reset();
            Guide.ShowSignIn(1, false);
            DStorage storage = new DStorage();
            storage.SaveGame(new SaveGameData(), PlayerIndex.One);
            // The device's IsConnected checks that SavedGames exists, so deleting it makes the
            // chosen device report not connected.
            Directory.Delete(Path.Combine(home, "SavedGames"), true);

            storage.SaveGame(new SaveGameData(), PlayerIndex.One);
            Assert.True(storage.isFinished);
            Assert.False(storage.isSuccessful);
            Assert.Equal("Device is not connected.", storage.infoText);

            // Choosing a device again creates SavedGames anew, so this save succeeds.
            storage.SaveGame(new SaveGameData(), PlayerIndex.One);
            Assert.True(storage.isSuccessful);
        }

        [Fact]
        public void ASaveThatCannotBeWrittenOrReadFailsAndTheNextCallRuns()
        {
            string home = GameRun.Reset();
            Guide.ShowSignIn(1, false);
            string file = Path.Combine(home, "SavedGames", "FatSheep Save Data", "fatsheepsave.sav");
            // A folder sitting at the save file's path makes creating the file fail.
            Directory.CreateDirectory(file);
            DStorage storage = new DStorage();

            storage.SaveGame(new SaveGameData { totalSheepRescued = 4 }, PlayerIndex.One);
            Assert.True(storage.isFinished);
            Assert.False(storage.isSuccessful);
            Assert.Equal("Unable to save.", storage.infoText);

            Directory.Delete(file);
            // A cut-off XML save makes reading fail.
            File.WriteAllText(file, "<SaveGameData><totalSheep");
            storage.LoadGame(PlayerIndex.One);
            Assert.True(storage.isFinished);
            Assert.False(storage.isSuccessful);
            Assert.Equal("Unable to load.", storage.infoText);
            // The failed load leaves in place the data handed to the failed save, 4 sheep.
            Assert.Equal(4, storage.saveData.totalSheepRescued);

            storage.SaveGame(new SaveGameData { totalSheepRescued = 6 }, PlayerIndex.One);
            Assert.True(storage.isSuccessful);
            storage.LoadGame(PlayerIndex.One);
            Assert.True(storage.isSuccessful);
            Assert.Equal(6, storage.saveData.totalSheepRescued);
        }

        [Fact]
        public void LoadWithNoSaveFails()
        {
            GameRun.Reset();
            Guide.ShowSignIn(1, false);
            DStorage storage = new DStorage();

            // The fresh folder holds no file, so loading reports that no save exists.
            storage.LoadGame(PlayerIndex.One);
            Assert.True(storage.isFinished);
            Assert.False(storage.isSuccessful);
            Assert.Equal("No save found.", storage.infoText);
        }
    }
}
