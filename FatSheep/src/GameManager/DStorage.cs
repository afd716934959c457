using System;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace GameManager
{
    /// <summary>
    /// Asynchronous save and load of SaveGameData as XML. Callers start an operation, then poll
    /// isFinished, isSuccessful and infoText. The callbacks run outside the caller's flow.
    /// </summary>
    public class DStorage
    {
        private object stateobj;
        private bool isAccessingDevice = false;
        public string infoText = "";
        public bool isSuccessful = false;
        public bool isFinished = false;
        public bool isSaving = false;
        public bool isLoading = false;
        public SaveGameData saveData = new SaveGameData();
        StorageDevice device = null;

        public DStorage()
        {
            isSuccessful = false;
            isFinished = false;
            isSaving = false;
            isLoading = false;
            isDeviceChosen = false;
            isAccessingDevice = false;
            infoText = "";
            StorageDevice.DeviceChanged +=
            new EventHandler<EventArgs>(OnDeviceChanged);
        }

        // An event handler in case the device changes. The game could have the
        // device prior to this event, and still have tried to write using it,
        // so this just serves as a clearinghouse.
        private void OnDeviceChanged(object sender, EventArgs args)
        {
            // Forgetting the device forces the next Save or Load to show the selector again.
            device = null;
        }

        // When we are done getting the device, we get this callback. This lets
        // the device know what the user decided to pick. More of the asynchronous
        // pattern, as this could theoretically take hours.
        private void GetDeviceForSave(IAsyncResult result)
        {
            // Get the device from the result
            device = StorageDevice.EndShowSelector(result);
            // If the device isn't null, that means that the user picked a device
            if ((device != null) && device.IsConnected)
            {
                // Set before the container is opened so a second request is refused until
                // GetSaveContainer clears it.
                isAccessingDevice = true;
                infoText = "Saving...";
                
                DoSaveGameAsynchronously();
            }
            else
            {
                // isSuccessful stays false, so the caller sees a finished but failed operation.
                isFinished = true;
                infoText = "No device chosen or connected.";
            }
        }

        // When we are done getting the device, we get this callback. This lets
        // the device know what the user decided to pick. More of the asynchronous
        // pattern, as this could theoretically take hours.
        private void GetDeviceForLoad(IAsyncResult result)
        {
            // Get the device from the result
            device = StorageDevice.EndShowSelector(result);
            // If the device isn't null, that means that the user picked a device
            if ((device != null) && device.IsConnected)
            {
                isAccessingDevice = true;
                infoText = "Loading...";
                DoLoadGameAsynchronously();
            }
            else
            {
                isFinished = true;
                infoText = "No device chosen or connected.";
            }
        }

        private void DoSaveGameAsynchronously()
        {
            // Since this is only using one iasyncresult, use a method group.
            // Otherwise, a method group and a lambda are probably best.
            // The device travels as the state, so a device change while the open is pending does
            // not leave the callback without one.
            device.BeginOpenContainer("FatSheep Save Data",
                GetSaveContainer, device);
        }
        private void DoLoadGameAsynchronously()
        {
            // Since this is only using one iasyncresult, use a method group.
            // Otherwise, a method group and a lambda are probably best.
            device.BeginOpenContainer("FatSheep Save Data",
                GetLoadContainer, device);
        }

        private void GetSaveContainer(IAsyncResult result)
        {
            StorageContainer container = ((StorageDevice)result.AsyncState).EndOpenContainer(result);
            if (container != null)
            {
                string filelocation = "fatsheepsave.sav";
                if (container.FileExists(filelocation))
                {
                    // The old file is deleted first so a shorter new save cannot leave stale bytes
                    // after the new XML.
                    container.DeleteFile(filelocation);
                }
                try
                {
                    // Create the file. Overwrite any existing file with the new one.
                    using (Stream stream = container.CreateFile(filelocation))
                    {
                        // Create a new XmlSerializer to write our data with.
                        XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                        // Serialize the playerdata to the file.
                        serializer.Serialize(stream, saveData);
                    }
                    infoText = "Finished Saving.";
                    isSuccessful = true;
                }
                catch (Exception)
                {
                    infoText = "Unable to save.";
                }
                finally
                {
                    // Disposing the container commits the writes, so it must come after the stream
                    // is closed.
                    container.Dispose();
                }
            }
            else
            {
                infoText = "Unable to open storage container.";
            }

            // These are cleared on both paths so a failed open still ends the operation and allows
            // a retry.
            isAccessingDevice = false;
            isFinished = true;
        }
        private void GetLoadContainer(IAsyncResult result)
        {
            StorageContainer container = ((StorageDevice)result.AsyncState).EndOpenContainer(result);
            if (container != null)
            {
                string filelocation = "fatsheepsave.sav";
                // A missing file ends the operation with isSuccessful false and saveData
                // unchanged.
                if (!container.FileExists(filelocation))
                {
                    container.Dispose();
                    infoText = "No save found.";
                }
                else
                {
                    try
                    {
                        // Open the file for reading
                        using (Stream stream = container.OpenFile(filelocation,
                            FileMode.Open))
                        {
                            // Create a new XmlSerializer to read our data with.
                            XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                            // Deserialize the player data from the file.
                            saveData = (SaveGameData)serializer.Deserialize(stream);
                        }
                        infoText = "Finished Loading.";
                        isSuccessful = true;
                    }
                    catch (Exception)
                    {
                        infoText = "Unable to load.";
                    }
                    finally
                    {
                        // And don't forget to dispose our container, which will commit the file writes.
                        container.Dispose();
                    }
                }

            }
            else
            {
                infoText = "Unable to open storage container.";
            }
            isAccessingDevice = false;
            isFinished = true;

        }

        private PlayerIndex lastUsedPlayerIndex;
        public bool isDeviceChosen = false;

        /// <summary>
        /// A different player index drops the cached device, because the device was chosen for the
        /// previous player.
        /// </summary>
        private void Save(PlayerIndex pIndex)
        {
            // If this has been called using a different player index, reset.
            if (lastUsedPlayerIndex != pIndex)
            {
                device = null;
            }
            lastUsedPlayerIndex = pIndex;


            // If the guide is visible, sign-in wasn't complete so don't save.
            if (!Guide.IsVisible && !isAccessingDevice)
            {
                // Check if the player is signed in...
                bool signedin = false;
                foreach (SignedInGamer gamer in SignedInGamer.SignedInGamers)
                {
                    if (gamer.PlayerIndex == pIndex)
                    {
                        signedin = true;
                    }
                }

                // Uh-oh, not signed in! Show the tray and then abort.
                if (!signedin)
                {
                    // The sign-in pane is requested for one pane, not limited to online profiles.
                    // The save is abandoned rather than retried.
                    Guide.ShowSignIn(1, false);
                    isFinished = true;
                    infoText = "Try again after signing in.";
                    return;
                }

                // The selector is shown only when no device is cached. Later saves reuse the
                // device until a device change or disconnect clears it.
                if (device == null)
                {


                    stateobj = "GetDevice for Saving";
                    StorageDevice.BeginShowSelector(pIndex,
                        GetDeviceForSave, stateobj);
                }
                else
                {
                    if (device.IsConnected)
                    {
                        isAccessingDevice = true;
                        infoText = "Saving...";

                        DoSaveGameAsynchronously();
                    }
                    else
                    {
                        // A disconnected cached device is dropped so the next attempt shows the
                        // selector again.
                        device = null;
                        isFinished = true;
                        infoText = "Device is not connected.";
                    }
                }
            }
            else
            {
                infoText = "Unable to Save.  Device already accessed or Guide visible.";
                isFinished = true;
            }
        }

        /// <summary>
        /// Mirrors Save, including the same device cache, index reset and early-exit rules.
        /// </summary>
        private void Load(PlayerIndex pIndex)
        {
            // If this has been called using a different player index, reset.
            if (lastUsedPlayerIndex != pIndex)
            {
                device = null;
            }
            lastUsedPlayerIndex = pIndex;

            // If the guide is visible, sign-in wasn't complete so don't save.
            if (!Guide.IsVisible && !isAccessingDevice)
            {
                // Check if the player is signed in...
                bool signedin = false;
                foreach (SignedInGamer gamer in SignedInGamer.SignedInGamers)
                {
                    if (gamer.PlayerIndex == pIndex)
                    {
                        signedin = true;
                    }
                }

                // Uh-oh, not signed in! Show the tray and then abort.
                if (!signedin)
                {
                    Guide.ShowSignIn(1, false);
                    infoText = "Try again after signing in.";
                    isFinished = true;
                    return;
                }

                if (device == null)
                {
                    stateobj = "GetDevice for Loading";
                    StorageDevice.BeginShowSelector(pIndex,
                        GetDeviceForLoad, stateobj);
                }
                else
                {
                    if (device.IsConnected)
                    {
                        isAccessingDevice = true;
                        infoText = "Loading...";
                        DoLoadGameAsynchronously();
                    }
                    else
                    {
                        device = null;
                        infoText = "Device is not connected.";
                        isFinished = true;
                    }
                }

            }
            else
            {
                infoText = "Unable to Load.  Device already accessed or Guide visible.";
                isFinished = true;
            }
        }

        /// <summary>
        /// Resets the result flags before starting, so the flags a poller reads always belong to
        /// this request. data is serialized when the container opens, not now.
        /// </summary>
        public void SaveGame(SaveGameData data, PlayerIndex playerIndex)
        {
            isFinished = false;
            isSuccessful = false;
            isSaving = true;
            isLoading = false;
            saveData = data;

            Save(playerIndex);
        }

        /// <summary>
        /// The result arrives later in saveData once isFinished and isSuccessful are both true.
        /// </summary>
        public void LoadGame(PlayerIndex playerIndex)
        {
            isFinished = false;
            isSuccessful = false;
            isSaving = false;
            isLoading = true;

            Load(playerIndex);
        }

        public void Reset()
        {
            isFinished = false;
            isSuccessful = false;
            isLoading = false;
            isSaving = false;
        }
    }
}
