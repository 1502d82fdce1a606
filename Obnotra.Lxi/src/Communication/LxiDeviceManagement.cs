namespace Obnotra.Lxi.Communication
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Globalization;
  using System.IO;

  /// <summary>
  /// Represents device statistics and management method.
  /// </summary>
  /// <remarks>Available in version 1.7.3 or later.</remarks>
  public sealed class LxiDeviceManagement
  {
    /// <summary>
    /// Reference to the device manager.
    /// </summary>
    private DeviceManager manager;

    /// <summary>
    /// Number of maximum supported cards.
    /// </summary>
    private const int MAX_ITEMS = 90;

    /// <summary>
    /// Initializes a new instance of the <see cref="LxiDeviceManagement"/> class.
    /// </summary>
    /// <param name="manager">A reference to the device manager.</param>
    internal LxiDeviceManagement(DeviceManager manager)
    {
      // All requests go through this manager's Stream, so this class shares the connection's
      // message sequence with it.
      this.manager = manager;
    }

    /// <summary>
    /// Gets the error message associated with the error code.
    /// </summary>
    /// <param name="errorCode">The error code to query.</param>
    /// <returns>The error message.</returns>
    /// <remarks>
    /// The error code must be relevant for the device.
    /// </remarks>
    internal string ErrorCodeToMessage(int errorCode)
    {
      // Each request and its reply are kept under one lock so two threads sharing the manager's
      // stream cannot take each other's replies.
      lock (this)
      {
        // The trailing 1024 is passed to the device as the longest message text to return.
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.ErrorCodeToMessage,
          errorCode,
          1024 /*Max message*/);
        return (string)this.manager.Stream.ReceiveMessage(
          typeof(string))[ServerBridgeResponseParameter.Message];
      }
    }

    /// <summary>
    /// Gets the version of the server bridge on the device.
    /// </summary>
    public string ServerBridgeVersion
    {
      get
      {
        lock (this)
        {
          // The trailing 512 is passed to the device as the longest version text to return.
          this.manager.Stream.SendMessage(
            ServerBridgeFunctionId.SbVersionString,
            512);
          return this.manager.Stream.ReceiveMessage(
            typeof(string))[ServerBridgeResponseParameter.Message] as string;
        }
      }
    }

    /// <summary>
    /// Gets the number of cards on the chassis of the specified type.
    /// </summary>
    /// <param name="cardType">The card type to query.</param>
    /// <returns>The number of cards of the requested type.</returns>
    public int GetCountCardType(CardType cardType)
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.GetCountCardByType,
          (int)cardType);
        return (int)this.manager.Stream.ReceiveMessage(
          typeof(int))[ServerBridgeResponseParameter.ArrayCountCardType];
      }
    }

    /// <summary>
    /// Gets the total number of cards on device chassis.
    /// </summary>
    public int TotalCardsCount
    {
      get
      {
        lock (this)
        {
          this.manager.Stream.SendMessage(
            ServerBridgeFunctionId.GetTotalCardsCount);
          return (int)this.manager.Stream.ReceiveMessage(
             typeof(int))[ServerBridgeResponseParameter.ArrayCountCardType];
        }
      }
    }

    /// <summary>
    /// Gets the total number of client sessions that have a connection with
    /// at least one card.
    /// </summary>
    /// <returns>The total number of opened client session connections.</returns>
    public int GetTotalOpenedCards()
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.GetTotalOpenedCards);
        return (int)this.manager.Stream.ReceiveMessage(
          typeof(int))[ServerBridgeResponseParameter.ArrayCountCardType];
      }
    }

    /// <summary>
    /// Gets the total number of cards whose connections are closed.
    /// </summary>
    public int TotalModulesCount
    {
      get
      {
        lock (this)
        {
          this.manager.Stream.SendMessage(
            ServerBridgeFunctionId.GetTotalModulesCount);
          return (int)this.manager.Stream.ReceiveMessage(
            typeof(int))[ServerBridgeResponseParameter.ArrayCountCardType];
        }
      }
    }

    /// <summary>
    /// Gets the total number of client sessions, excluding the current session.
    /// </summary>
    /// <returns>The total number of client sessions excluding the current one.</returns>
    public int GetTotalSessionsCount()
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.GetTotalSessionsCount);
        return (int)this.manager.Stream.ReceiveMessage(
          typeof(int))[ServerBridgeResponseParameter.ArrayCountCardType];
      }
    }

    /// <summary>
    /// Gets the number of client sessions connected with a specified card, excluding
    /// the current client session.
    /// </summary>
    /// <param name="cardsType">The type of the card.</param>
    /// <param name="cardId">The ID of the card.</param>
    /// <returns>
    /// The number of client sessions connected with a specified card.
    /// </returns>
    public int GetCardSessionsCount(CardType cardsType, int cardId)
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.GetTotalSessionsByCardId,
          (int)cardsType, cardId);
        return (int)this.manager.Stream.ReceiveMessage(
            typeof(int))[ServerBridgeResponseParameter.ArrayCountCardType];
      }
    }

    /// <summary>
    /// Gets the number of client sessions connected with a specified card, excluding
    /// the current client session.
    /// </summary>
    /// <param name="card">The <see cref="Card"/> instance.</param>
    /// <returns>
    /// The number of client sessions connected with a specified card.
    /// </returns>
    public int GetCardSessionsCount(Card card)
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.GetTotalSessionsByCardId,
          (int)card.Info.TypeInfo, card.Info.Id);
        return (int)this.manager.Stream.ReceiveMessage(
            typeof(int))[ServerBridgeResponseParameter.ArrayCountCardType];
      }
    }

    /// <summary>
    /// Opens foreign session that should be released using the
    /// <see cref="ReleaseForeignSession"/> method with the same token.
    /// The device supports up to 100 client sessions.If attempt to open
    /// more sessions will be performed an exception will be thrown with
    /// corresponding error.
    /// </summary>
    /// <param name="sessionId">The reference to the device.</param>
    /// <param name="token">The identification token to associate with the
    /// foreign session.</param>
    /// <remarks>
    /// Example of how this function use for:
    /// Before work with a session/card, the current client should
    /// verify that there are no available sessions/cards to use. If
    /// sessions are available the client should get corresponding
    /// session identification token and open the session.
    /// </remarks>
    public void UseForeignSession(int sessionId, string token)
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.UseAnotherSession,
          (int)sessionId, token);
        this.manager.Stream.ReceiveMessage();
      }
    }

    /// <summary>
    /// Releases a card from any client session.
    /// </summary>
    /// <param name="cardType">The card type to release.</param>
    /// <param name="cardNumber">The card number to release.</param>
    /// <remarks>This function is designed to release stuck cards from abnormally
    /// closed sessions.</remarks>
    public void ReleaseCard(CardType cardType, int cardNumber)
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.ReleaseCard,
          (int)cardType, cardNumber);
        this.manager.Stream.ReceiveMessage();
      }
    }

    /// <summary>
    /// Releases a foreign client session.
    /// </summary>
    /// <param name="sessionId">The client session identifier to release.</param>
    public void ReleaseForeignSession(int sessionId)
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.ReleaseAnotherSession,
          (int)sessionId);
        this.manager.Stream.ReceiveMessage();
      }
    }

    /// <summary>
    /// Gets the user ID associated with the current session.
    /// </summary>
    /// <param name="token">The current session token.</param>
    /// <returns>A zero-based identifier of the user</returns>
    public int GetActiveSession(out string token)
    {
      lock (this)
      {
        // The 1024 is sent as the room allowed for the returned token text.
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.CurrentSession,
          1024);
        // The reply is read as an int followed by a string, the session id and then its token.
        var rx = this.manager.Stream.ReceiveMessage(
          typeof(int), typeof(string));
        int session = (int)rx[ServerBridgeResponseParameter.CurrentSession];
        token = (string)rx[ServerBridgeResponseParameter.Token];
        return session;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the specified card is available
    /// for use ofr the specified owner.
    /// </summary>
    /// <param name="cardsType">The type of the card.</param>
    /// <param name="cardId">The ID of the card.</param>
    /// <param name="owner">The current client session or another client session.</param>
    /// <returns>
    /// <c>true</c> if the card is available, otherwise <c>false</c>.
    /// </returns>
    public bool HasExclusiveAccess(CardType cardsType, int cardId, CardOwnerType owner)
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.HasExclusiveAccess,
          (int)cardsType, cardId, (int)owner);
        // Any nonzero reply value means true.
        return (int)this.manager.Stream.ReceiveMessage(
          typeof(int))[ServerBridgeResponseParameter.CardConnectionPossible] != 0;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the specified card is available
    /// for use for the specified owner.
    /// </summary>
    /// <param name="card">The <see cref="Card"/> instance.</param>
    /// <param name="owner">The current user or another user.</param>
    /// <returns>
    /// <c>true</c> if the card is available, otherwise <c>false</c>.
    /// </returns>
    public bool HasExclusiveAccess(Card card, CardOwnerType owner)
    {
      return this.HasExclusiveAccess(card.Info.TypeInfo, card.Info.Id, owner);
    }

    /// <summary>
    /// Gets a value indicating whether the specified card is open or not for
    /// the specified owner type.
    /// </summary>
    /// <param name="cardsType">The type of the card.</param>
    /// <param name="cardId">The ID of the card.</param>
    /// <param name="owner">The cart owner type.</param>
    /// <returns><c>true</c> if the card is open, otherwise <c>false</c>.</returns>
    public bool IsCardUsed(CardType cardsType, int cardId, CardOwnerType owner)
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.IsCardUsed,
          (int)cardsType, cardId, (int)owner);
        // Any nonzero reply value means true, and the same response slot is read as in
        // HasExclusiveAccess.
        return (int)this.manager.Stream.ReceiveMessage(
          typeof(int))[ServerBridgeResponseParameter.CardConnectionPossible] != 0;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the specified card is open or not for
    /// the specified owner type.
    /// </summary>
    /// <param name="card">The <see cref="Card"/> instance.</param>
    /// <param name="owner">The cart owner type.</param>
    /// <returns><c>true</c> if the card is open, otherwise <c>false</c>.</returns>
    public bool IsCardUsed(Card card, CardOwnerType owner)
    {
      return this.IsCardUsed(card.Info.TypeInfo, card.Info.Id, owner);
    }

    /// <summary>
    /// Gets an array of used indices by type of the specified card.
    /// </summary>
    /// <param name="cardType">The type of the card.</param>
    /// <returns>
    /// A list of indices of opened cards.
    /// </returns>
    public int[] GetUsedCards(CardType cardType)
    {
      lock (this)
      {
        // MAX_ITEMS is sent as the capacity of the returned list, 90 entries.
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.GetUsedCards,
          (int)cardType,
          MAX_ITEMS);
        return (int[])this.manager.Stream.ReceiveMessage(
          typeof(int[])) [ServerBridgeResponseParameter.CardsList];
      }
    }

    /// <summary>
    /// Gets an array of available indices by type of the specified card.
    /// </summary>
    /// <param name="cardType">The type of the card.</param>
    /// <returns>
    /// A list of indices of usable cards.
    /// </returns>
    public int[] GetUsableCards(CardType cardType)
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.GetUsableCards,
          (int)cardType, MAX_ITEMS);
        return (int[])this.manager.Stream.ReceiveMessage(
          typeof(int[])) [ServerBridgeResponseParameter.CardsList];
      }
    }

    /// <summary>
    /// Returns an array of opened foreign sessions.
    /// </summary>
    /// <returns>A list of session identifiers.</returns>
    /// <remarks>This list excludes the client session identifier.</remarks>
    public int[] GetForeignSessions()
    {
      lock (this)
      {
        // MAX_ITEMS is sent as the capacity of the returned session list.
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.GetForeignSessions,
          MAX_ITEMS);
        return (int[])this.manager.Stream.ReceiveMessage(
          typeof(int[])) [ServerBridgeResponseParameter.CardsList];
      }
    }

    /// <summary>
    /// Sets the card settings for this session.
    /// </summary>
    /// <param name="card">The card</param>
    /// <param name="cardAccess">Determine if access for card client session is exclusive or allows
    /// multiple client sessions at the same time</param>
    /// <remarks>
    /// For access switching (from multiple to one or from one
    /// to multiple) "UseFreeCard" or "UseFreeSession" functions can be used
    /// for secured switching.
    /// To allow modification from other client session <see cref="ChangeCardAccess"/>
    /// method must be called.
    /// </remarks>
    public void ChangeCardAccess(Card card, AccessType cardAccess)
    {
      this.ChangeCardAccess(card.Info.TypeInfo, card.Info.Id, cardAccess);
    }

    /// <summary>
    /// Sets the card settings for this session.
    /// </summary>
    /// <param name="cardType">The module type.</param>
    /// <param name="cardId">The module ID.</param>
    /// <param name="cardAccess">Determine if access for card client session is exclusive or allows
    /// multiple client sessions at the same time</param>
    /// <remarks>
    /// For access switching (from multiple to one or from one
    /// to multiple) "UseFreeCard" or "UseFreeSession" functions can be used
    /// for secured switching.
    /// To allow modification from other client session <see cref="ChangeCardAccess"/>
    /// method must be called.
    /// </remarks>
    public void ChangeCardAccess(CardType cardType, int cardId, AccessType cardAccess)
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.UseCard,
          (int)cardType, cardId, (int)cardAccess);
        this.manager.Stream.ReceiveMessage(typeof(int));
      }
    }

    /// <summary>
    /// Gets the IP address and ID of the client session.
    /// </summary>
    /// <returns>
    /// A list of client identifiers and client IP addresses.
    /// </returns>
    public ReadOnlyCollection<DeviceClient> GetConnectedClients()
    {
      lock (this)
      {
        List<DeviceClient> clients = new List<DeviceClient>();

        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.GetConnectedHosts,
          1024);
        // The reply is a ';'-separated list of "<id>-<address>" entries. Empty entries are
        // dropped, so a trailing ';' or an empty reply gives no clients.
        foreach (string client in ((string)this.manager.Stream.ReceiveMessage(
          typeof(string)) [ServerBridgeResponseParameter.Message])
          .Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
          var data = client.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
          // The first field is parsed as an invariant-culture integer id and the second is kept as
          // text. Fields after the second are ignored.
          clients.Add(new DeviceClient(data[1], int.Parse(data[0], CultureInfo.InvariantCulture)));
        }
        return new ReadOnlyCollection<DeviceClient>(clients);
      }
    }

    /// <summary>
    /// Gets the IP address and ID of the closed card session.
    /// </summary>
    /// <param name="cardType">The type of the card.</param>
    /// <param name="cardId">The ID of the card</param>
    /// <returns>
    /// A list of client identifiers and client IP addresses.
    /// </returns>
    public ReadOnlyCollection<DeviceClient> GetConnectedCardClients(CardType cardType, int cardId)
    {
      lock (this)
      {
        List<DeviceClient> clients = new List<DeviceClient>();

        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.GetConnectedCardHosts,
          (int)cardType, cardId, 1024);
        // The reply has the same ';' and '-' layout as the connected-clients list. Empty entries
        // are skipped.
        foreach (string client in ((string)this.manager.Stream.ReceiveMessage(
          typeof(string)) [ServerBridgeResponseParameter.Message])
          .Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
          var data = client.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
          // The first field is the numeric id and the second the address text.
          clients.Add(new DeviceClient(data[1], int.Parse(data[0], CultureInfo.InvariantCulture)));
        }
        return new ReadOnlyCollection<DeviceClient>(clients);
      }
    }

    /// <summary>
    /// Gets a list of clients connected with the specified card.
    /// </summary>
    /// <param name="card">The <see cref="Card"/> instance.</param>
    /// <returns>
    /// A list of client identifiers and client IP addresses.
    /// </returns>
    public ReadOnlyCollection<DeviceClient> GetConnectedCardClients(Card card)
    {
      return this.GetConnectedCardClients(card.Info.TypeInfo, card.Info.Id);
    }

    /// <summary>
    /// Gets an array of last read chassis' voltages.
    /// </summary>
    /// <returns>
    /// An array of voltages.
    /// </returns>
    public double[] GetChassisVoltages()
    {
      lock (this)
      {
        // MAX_ITEMS is sent as the capacity of the returned voltage list.
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.GetChassisVoltages,
          MAX_ITEMS);
        return (double[])this.manager.Stream.ReceiveMessage(
          typeof(double[])) [ServerBridgeResponseParameter.VoltagesList];
      }
    }

    /// <summary>
    /// Gets an array of last read chassis' temperatures.
    /// </summary>
    /// <returns>
    /// An array of temperatures.
    /// </returns>
    public int[] GetChassisTemperatures()
    {
      lock (this)
      {
        // MAX_ITEMS is sent as the capacity of the returned temperature list.
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.GetChassisTemperatures,
          MAX_ITEMS);
        return (int[])this.manager.Stream.ReceiveMessage(
          typeof(int[])) [ServerBridgeResponseParameter.ArrayOfInt];
      }
    }

    /// <summary>
    /// Gets an array of last read chassis' fan speeds.
    /// </summary>
    /// <returns>
    /// An array of fan speeds.
    /// </returns>
    public int[] GetChassisFanSpeeds()
    {
      lock (this)
      {
        // MAX_ITEMS is sent as the capacity of the returned fan-speed list.
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.GetChassisFanspeeds,
          MAX_ITEMS);
        return (int[])this.manager.Stream.ReceiveMessage(
          typeof(int[])) [ServerBridgeResponseParameter.ArrayOfInt];
      }
    }

    /// <summary>
    /// Sets the maximum speed for all chassis fans.
    /// </summary>
    /// <param name="maxSpeed">The maximum cooling velocity (0-100%).</param>
    /// <remarks>Parameter must be in range 0 - 100 inclusive. </remarks>
    public void SetChassisFanSpeeds(int maxSpeed)
    {
      lock (this)
      {
        // The value is passed on unchecked; the 0 to 100 range is left to the device.
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.SetChassisFanspeed,
          maxSpeed);
        this.manager.Stream.ReceiveMessage(typeof(int));
      }
    }

    /// <summary>
    /// Resets a power cycle.
    /// </summary>
    /// <param name="mode">The power cycle type.</param>
    /// <remarks>If <c>mode</c> has a value 0 a cold restart will be performed
    /// if value is 1 a hot restart will be performed. A hot restart means that
    /// the specified module power circuits will be off and then on.The modules
    /// other settings will be the same as before restart.The power downs only
    /// own module and not affect by other in-chassis module.</remarks>
    public void PowerCycle(int mode)
    {
      lock (this)
      {
        // The mode value is passed to the device unchecked.
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.PowerCycle,
          mode);
        this.manager.Stream.ReceiveMessage(typeof(int));
      }
    }

    /// <summary>
    /// Sets the chassis identifier light in "on" or "off" mode.
    /// </summary>
    /// <param name="identify">If 1 then light in “on” mode, 0 light in “off” mode.</param>
    public void Identify(int identify)
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.Identify,
          identify);
        this.manager.Stream.ReceiveMessage(typeof(int));
      }
    }

    /// <summary>
    /// Save or restore states of all cards when a hardware or software reset occurs.
    /// </summary>
    /// <param name="action">0 for Save or 1 for Restore.</param>
    /// <remarks>On save, no client session should be opened. On restore a reset will 
    /// occur to re-download previously saved states.</remarks>
    public void StoreStates(int action)
    {
      lock (this)
      {
        // The action value is passed to the device unchecked.
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.StoreStates,
          action);
        this.manager.Stream.ReceiveMessage();
      }
    }

    /// <summary>
    /// Disable security settings for this device by removing any password
    /// that allows access for GUI.
    /// </summary>
    public void DisableSecurity()
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(ServerBridgeFunctionId.DisableSecurity);
        this.manager.Stream.ReceiveMessage();
      }
    }

    /// <summary>
    /// Change or enable security settings for this device by
    /// setting a new password (<see cref="DisableSecurity"/> can
    /// be used to remove the password).
    /// </summary>
    /// <param name="password">The new password.</param>
    /// <remarks>Normally, in order to run a device GUI, a password must be specified.
    /// The password can secure a device from unauthorized access.
    /// To remove all access privileges, a password must be removed using the device user interface.
    /// </remarks>
    public void EnableSecurity(string password)
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.EnableSecurity, password);
        this.manager.Stream.ReceiveMessage();
      }
    }

    /// <summary>
    /// Creates a directory specified on a device’s file system.
    /// </summary>
    /// <param name="remoteDirectory">The full path to the directory on the
    /// device to be created.</param>
    /// <param name="force"><c>true</c> if the directory should be created if there is a file
    /// of which path is identical to that given by the remote directory.</param>
    /// <param name="attributes">The chmod attributes that should be set for directory</param>
    /// <remarks>If force (<c>true</c>) is specified, this command overwrites the remote
    /// file of the same name. If not specified, an error occurs.</remarks>
    public void FsCreateDirectory(string remoteDirectory, bool force, int attributes)
    {
      lock (this)
      {
        // The argument order is overwrite flag (1 or 0), then attributes, then path.
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.FsCreateDirectory,
          force ? 1 : 0,
          attributes,
          remoteDirectory);
        this.manager.Stream.ReceiveMessage();
      }
    }

    /// <summary>
    /// Deletes a directory specified on the specified device’s file system.
    /// </summary>
    /// <param name="remoteDirectory">The directory path to delete on the device.</param>
    /// <remarks>No error is reported if the directory does not exist.</remarks>
    public void FsDeleteDirectory(string remoteDirectory)
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.FsDeleteDirectory,
          remoteDirectory);
        this.manager.Stream.ReceiveMessage();
      }
    }

    /// <summary>
    /// Deletes a file from the specified device’s file system.
    /// </summary>
    /// <param name="remoteFile">The file path to delete on the device.</param>
    /// <remarks>No error is reported if the file does not exist.</remarks>
    public void FsDeleteFile(string remoteFile)
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.FsDeleteFile,
          remoteFile);
        this.manager.Stream.ReceiveMessage();
      }
    }

    /// <summary>
    /// Gets a value indicating whether the specified directory exists locally on
    /// the device’s file system and is a directory.
    /// </summary>
    /// <param name="remoteDirectory">The remote directory path to test for existence.</param>
    /// <returns>Returns true if the specified directory exists and is actually a directory
    /// on the device’s file system; false otherwise.</returns>
    public bool FsDirectoryExists(string remoteDirectory)
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.FsDirectoryExists,
          remoteDirectory);
        object[] results = null;
        // The not-found code becomes false whether it comes back as a status or as a
        // ServerBridgeException. Every other code goes out as an exception.
        try
        {
          results = this.manager.Stream.ReceiveMessage(
            typeof(int));
          if ((ServerBridgeErrorCode)results[ServerBridgeResponseParameter.StatusCode] == ServerBridgeErrorCode.Success)
            return true;

          // A non-success status is thrown here so that it reaches the same not-found check as an
          // exception raised while receiving.
          throw new ServerBridgeException((int)results[ServerBridgeResponseParameter.StatusCode]);
        }
        catch (ServerBridgeException ex)
        {
          if ((ServerBridgeErrorCode)ex.Data["ErrorCode"] == ServerBridgeErrorCode.DirectoryNotExists)
          {
            return false;
          }
          throw ex;
        }
      }
    }

    /// <summary>
    /// Downloads a file with the specified path from device’s file system to the file system
    /// on the computer.
    /// </summary>
    /// <param name="remoteFile">The remote file path on the device’s file system to download.</param>
    /// <param name="localFile">The local path to save file.</param>
    public void FsDownloadFile(string remoteFile, string localFile)
    {
      this.FsDownloadFile(remoteFile, localFile, null);
    }

    /// <summary>
    /// Downloads a file with the specified path from device’s file system to the file system
    /// on the computer.
    /// </summary>
    /// <param name="remoteFile">The remote file path on the device’s file system to download.</param>
    /// <param name="localFile">The local path to save file.</param>
    /// <param name="progressStatus">An event handler for received status during file download.</param>
    public void FsDownloadFile(string remoteFile, string localFile, FileTransferProgressHandler progressStatus)
    {
      // FileMode.Create truncates an existing local file before the download starts.
      using (FileStream stream = new FileStream(localFile, FileMode.Create))
      {
        this.FsDownloadFile(remoteFile, stream, progressStatus);
      }
    }

    /// <summary>
    /// Downloads a file with the specified path from device’s file system to
    /// the specified <see cref="Stream"/>.
    /// </summary>
    /// <param name="remoteFile">The remote file path on the device’s file system to download.</param>
    /// <param name="stream">The local stream path to save file.</param>
    /// <param name="progressStatus">An event handler for received status during file download.</param>
    /// <param name="bufferSize">Size of the buffer for file communication. If unspecified
    /// a default value (512 bytes) will be used.</param>
    public void FsDownloadFile(string remoteFile, Stream stream, FileTransferProgressHandler progressStatus, int bufferSize = 512)
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
            ServerBridgeFunctionId.FsDownloadFileBegin,
            remoteFile);
        var response = this.manager.Stream.ReceiveMessage(
          typeof(int));
        ServerBridgeErrorCode statusCode = (ServerBridgeErrorCode)response[ServerBridgeResponseParameter.StatusCode];
        if (statusCode == ServerBridgeErrorCode.Success)
        {
          var fileLength = (int)response[ServerBridgeResponseParameter.FileLength];
          byte[] buffer = null;
          // Chunks of at most bufferSize bytes are requested until the device sends an empty chunk,
          // which ends the transfer. An empty file therefore takes one round trip.
          do
          {
            this.manager.Stream.SendMessage(
              ServerBridgeFunctionId.FsDownloadFileData,
              bufferSize);
            response = this.manager.Stream.ReceiveMessage(
              typeof(byte[]));
            buffer = (byte[])response[ServerBridgeResponseParameter.FileData];
            stream.Write(buffer, 0, buffer.Length);
            if (progressStatus != null)
              progressStatus(this, new FileTransferProgressEventArgs(fileLength, stream.Position));
          }
          while (buffer.Length != 0);
          // The device expects this finish message after the empty chunk. Its reply must still be
          // read so the next request gets its own answer.
          this.manager.Stream.SendMessage(ServerBridgeFunctionId.FsDownloadFileEnd);
          response = this.manager.Stream.ReceiveMessage();

          // The stream is rewound so the caller can read the downloaded data at once. This requires
          // a seekable stream.
          stream.Seek(0, SeekOrigin.Begin);
        }
        else
          throw new ServerBridgeException((int)statusCode);
      }
    }

    /// <summary>
    /// Gets a value indicating whether the specified file exists locally on
    /// the device’s file system.
    /// </summary>
    /// <param name="remoteFile">The file path to test for existence.</param>
    /// <returns>Returns true if the specified file exists at the specified location on
    /// the device’s file system; false otherwise.</returns>
    public bool FsFileExists(string remoteFile)
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.FsFileExists,
          remoteFile);
        object[] results = null;
        // The not-found code becomes false whether it comes back as a status or as a
        // ServerBridgeException. Every other code goes out as an exception.
        try
        {
          results = this.manager.Stream.ReceiveMessage(
            typeof(int));
          if ((ServerBridgeErrorCode)results[ServerBridgeResponseParameter.StatusCode] == ServerBridgeErrorCode.Success)
            return true;

          // A non-success status is thrown here so that it reaches the same not-found check as an
          // exception raised while receiving.
          throw new ServerBridgeException((int)results[ServerBridgeResponseParameter.StatusCode]);
        }
        catch (ServerBridgeException ex)
        {
          if ((ServerBridgeErrorCode)ex.Data["ErrorCode"] == ServerBridgeErrorCode.FileNotExists)
          {
            return false;
          }
          throw ex;
        }
      }
    }

    /// <summary>
    /// Gets the POSIX file permission of the specified directory.
    /// </summary>
    /// <param name="remoteDirectory">The directory path to get the attributes for</param>
    /// <returns>POSIX file permission.</returns>
    public int FsGetDirectoryAttributes(string remoteDirectory)
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.FsGetDirectoryAttributes,
          remoteDirectory);
        return (int)this.manager.Stream.ReceiveMessage(
          typeof(int))[ServerBridgeResponseParameter.FileAttributes];
      }
    }

    /// <summary>
    /// Gets the POSIX file permission of the specified file.
    /// </summary>
    /// <param name="remoteFile">The file path to get the attributes for</param>
    /// <returns>POSIX file permission.</returns>
    public int FsGetFileAttributes(string remoteFile)
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.FsGetFileAttributes,
          remoteFile);
        return (int)this.manager.Stream.ReceiveMessage(
          typeof(int))[ServerBridgeResponseParameter.FileAttributes];
      }
    }

    /// <summary>
    /// Sets the POSIX file permission of the specified directory.
    /// </summary>
    /// <param name="remoteDirectory">The directory path to get the attributes for</param>
    /// <param name="attributes">POSIX file permission</param>
    /// <remarks>See chmod Linux command for acceptable values.</remarks>
    public void FsSetDirectoryAttributes(string remoteDirectory, int attributes)
    {
      lock (this)
      {
        // The attributes are sent before the path, the same order as in FsCreateDirectory.
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.FsSetDirectoryAttributes,
          attributes,
          remoteDirectory);
        this.manager.Stream.ReceiveMessage();
      }
    }

    /// <summary>
    /// Sets the POSIX file permission of the specified directory.
    /// </summary>
    /// <param name="remoteFile">The file path to get the attributes for</param>
    /// <param name="attributes">POSIX file permission</param>
    /// <remarks>See chmod Linux command for acceptable values.</remarks>
    public void FsSetFileAttributes(string remoteFile, int attributes)
    {
      lock (this)
      {
        // The attributes are sent before the path, the same order as in FsCreateDirectory.
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.FsSetFileAttributes,
          attributes,
          remoteFile);
        this.manager.Stream.ReceiveMessage();
      }
    }

    /// <summary>
    /// Uploads a file with the specified path from the local file system to
    /// the device’s file system.
    /// </summary>
    /// <param name="localFile">The local file path to upload.</param>
    /// <param name="remoteFile">The remote file path on the device’s file system.</param>
    /// <param name="force"><c>true</c> if the file overwrites if it already exists,
    /// otherwise, false for abort file transfer.</param>
    /// <param name="attributes">The chmod attributes that should be set for remote file</param>
    public void FsUploadFile(string localFile, string remoteFile, bool force = false, int attributes = 644)
    {
      this.FsUploadFile(localFile, remoteFile, null, force, attributes);
    }

    /// <summary>
    /// Uploads a file with the specified path from the local file system to
    /// the device’s file system.
    /// </summary>
    /// <param name="localFile">The local file path to upload.</param>
    /// <param name="remoteFile">The remote file path on the device’s file system.</param>
    /// <param name="progressStatus">An event handler for received status during file upload.</param>
    /// <param name="force"><c>true</c> if the file overwrites if it already exists,
    /// otherwise, false for abort file transfer.</param>
    /// <param name="attributes">The chmod attributes that should be set for remote file</param>
    public void FsUploadFile(string localFile, string remoteFile, FileTransferProgressHandler progressStatus, bool force = false, int attributes = 644)
    {
      // FileMode.Open requires the local file to already exist.
      using (FileStream fileStream = new FileStream(localFile, FileMode.Open))
      {
        this.FsUploadFile(fileStream, remoteFile, progressStatus, force, attributes);
      }
    }

    /// <summary>
    /// Uploads a file data from the specified <see cref="Stream"/> to the device’s file system.
    /// </summary>
    /// <param name="stream">The file stream.</param>
    /// <param name="remoteFile">The remote file path on the device’s file system.</param>
    /// <param name="force"><c>true</c> if the file overwrites if it already exists,
    /// otherwise, false for abort file transfer.</param>
    /// <param name="attributes">The chmod attributes that should be set for remote file</param>
    public void FsUploadFile(Stream stream, string remoteFile, bool force = false, int attributes = 644)
    {
      this.FsUploadFile(stream, remoteFile, null, force, attributes);
    }

    /// <summary>
    /// Uploads a file data from the specified <see cref="Stream"/> to the device’s file system.
    /// </summary>
    /// <param name="stream">The file stream.</param>
    /// <param name="remoteFile">The remote file path on the device’s file system.</param>
    /// <param name="progressStatus">An event handler for received status during file upload.</param>
    /// <param name="force"><c>true</c> if the file overwrites if it already exists,
    /// otherwise, false for abort file transfer.</param>
    /// <param name="attributes">The chmod attributes that should be set for remote file</param>
    public void FsUploadFile(Stream stream, string remoteFile, FileTransferProgressHandler progressStatus, bool force = false, int attributes = 644)
    {
      lock (this)
      {
        // The start message carries the overwrite flag as 1 or 0. Its reply is read before any data
        // goes out, so a refused start stops the upload before the first chunk.
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.FsUploadFileBegin,
          force ? 1 : 0,
          remoteFile);
        this.manager.Stream.ReceiveMessage();

        byte[] buffer = new Byte[512];
        int bytes = 0;
        while ((bytes = stream.Read(buffer, 0, buffer.Length)) > 0)
        {
          // Only the bytes actually read are copied out, so a short last read does not resend stale
          // bytes left over from the previous chunk.
          byte[] bytesToSend = new byte[bytes];
          Array.Copy(buffer, bytesToSend, bytes);
          this.manager.Stream.SendMessage(
            ServerBridgeFunctionId.FsUploadFileData,
            bytesToSend);
          // Every chunk waits for its reply before the next one, which keeps requests and replies
          // paired one to one.
          this.manager.Stream.ReceiveMessage();
          if (progressStatus != null)
            progressStatus(this, new FileTransferProgressEventArgs(stream.Length, stream.Position));
        }

        // The attributes go out only with the finish message, after all the data.
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.FsUploadFileEnd,
          attributes,
          remoteFile);
        this.manager.Stream.ReceiveMessage();
      }
    }

    /// <summary>
    /// Gets a value indicating whether the specified LXI service is running.
    /// </summary>
    /// <param name="service">The service.</param>
    /// <returns><c>true</c> if the service is running, otherwise <c>false</c>.</returns>
    public bool IsServiceRunning(LxiServices service)
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.IsServiceRunning,
          (int)service);
        var response = this.manager.Stream.ReceiveMessage(
          typeof(int));
        // The running flag is read only on success. Any value above zero counts as running.
        if ((ServerBridgeErrorCode)response[ServerBridgeResponseParameter.StatusCode] == ServerBridgeErrorCode.Success)
          return ((int)response[ServerBridgeResponseParameter.IsServiceRunning]) > 0;
        else
          throw new ServerBridgeException((int)response[ServerBridgeResponseParameter.StatusCode]);
      }
    }

    /// <summary>
    /// Gets the remote module versions.
    /// </summary>
    /// <param name="remoteModule">The remote module.</param>
    /// <returns>Returns the version of the remote module.</returns>
    /// <remarks>New in version 1.10.1.</remarks>
    public string GetRemoteModuleVersion(RemoteModulesVersion remoteModule)
    {
      // ServerBridgeVersion takes this same lock again; Monitor locks are reentrant, so the nested
      // lock from the same thread does not block.
      lock (this)
      {
        // The module query is only sent when the bridge reports a version newer than "3.70";
        // otherwise "N/A" comes back without a request. The comparison is by chunks, so "3.71" is
        // newer than "3.70", and so is "3.100".
        if (CompareAlphanum(this.ServerBridgeVersion, "3.70") > 0)
        {
          this.manager.Stream.SendMessage(
            ServerBridgeFunctionId.GetRemoteModuleVersion,
            (int)remoteModule);
          var response = this.manager.Stream.ReceiveMessage(
            typeof(string));
          if ((ServerBridgeErrorCode)response[ServerBridgeResponseParameter.StatusCode] != ServerBridgeErrorCode.Success)
            throw new ServerBridgeException((int)response[ServerBridgeResponseParameter.StatusCode]);
          return response[ServerBridgeResponseParameter.RemoteModuleVersion].ToString();
        }
        return "N/A";
      }
    }

    /// <summary>
    /// Clears the software reset (SW-RESET) state of a device.
    /// </summary>
    public void ClearSwReset()
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.ClearSwReset);
        // The reply is checked only for its status code; any other status becomes a
        // ServerBridgeException.
        var response = this.manager.Stream.ReceiveMessage(
          typeof(string));
        if ((ServerBridgeErrorCode)response[ServerBridgeResponseParameter.StatusCode] != ServerBridgeErrorCode.Success)
          throw new ServerBridgeException((int)response[ServerBridgeResponseParameter.StatusCode]);
      }
    }

    /// <summary>
    /// Enables software reset protection feature for serial1 and matrix cards.
    /// </summary>
    /// <param name="cardType">The type of the card.</param>
    /// <param name="busList">Bus number array.</param>
    /// <param name="deviceList">Device number array.</param>
    /// <param name="cardsToProtect">The number of cards to protect.</param>
    /// <param name="timeout">Time in seconds to wait before cycling the power on the card.</param>
    /// <remarks>See standard Matrix or Serial1 card's specification for more details.</remarks>
    /// <remarks>New in version 1.10.2.</remarks>
    public void ProtectionResetEnable(CardType cardType, int[] busList, int[] deviceList, int cardsToProtect, int timeout)
    {
      lock (this)
      {
        // The message carries the type, both arrays and the timeout, in that order.
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.ProtectionResetEnable,
          (int)cardType, busList, deviceList, timeout);
        var response = this.manager.Stream.ReceiveMessage();
        if ((ServerBridgeErrorCode)response[ServerBridgeResponseParameter.StatusCode] != ServerBridgeErrorCode.Success)
          throw new ServerBridgeException((int)response[ServerBridgeResponseParameter.StatusCode]);
      }
    }

    /// <summary>
    /// Disable software reset protection.
    /// </summary>
    /// <remarks>New in version 1.10.2.</remarks>
    public void ProtectionResetDisable()
    {
      lock (this)
      {
        this.manager.Stream.SendMessage(
          ServerBridgeFunctionId.ProtectionResetDisable);
        // Any status other than Success becomes a ServerBridgeException.
        var response = this.manager.Stream.ReceiveMessage();
        if ((ServerBridgeErrorCode)response[ServerBridgeResponseParameter.StatusCode] != ServerBridgeErrorCode.Success)
          throw new ServerBridgeException((int)response[ServerBridgeResponseParameter.StatusCode]);
      }
    }

    /// <summary>
    /// Compares two version with mix of alphanumeric.
    /// </summary>
    /// <param name="version1">The first version.</param>
    /// <param name="version2">The second version.</param>
    /// <returns>Zero if equal, a positive value if the first is greater than the second,
    /// a negative value if the second is greater than the first.</returns>
    /// <remarks>New in version 1.10.2.</remarks>
    public static int CompareAlphanum(string version1, string version2)
    {
      // A null on either side counts as equal, so a missing version never passes the "greater
      // than" check in GetRemoteModuleVersion.
      if (version1 == null)
        return 0;
      if (version2 == null)
        return 0;
      int length1 = version1.Length;
      int length2 = version2.Length;

      int pos1 = 0;
      int pos2 = 0;

      // Both strings are cut into runs of all digits or all non-digits, and the runs are compared
      // pairwise. "3.70" becomes "3", ".", "70".
      while (pos1 < length1 && pos2 < length2)
      {
        char ch1 = version1[pos1];
        char ch2 = version2[pos2];

        // Each buffer is sized to the whole string so one run always fits. The unused tail stays
        // as '\0' characters, which are part of str1 and str2.
        char[] space1 = new char[length1];
        int loc1 = 0;
        char[] space2 = new char[length2];
        int loc2 = 0;

        do
        {
          space1[loc1++] = ch1;
          pos1++;

          if (pos1 >= length1)
            break;
          ch1 = version1[pos1];
        } while (char.IsDigit(ch1) == char.IsDigit(space1[0]));

        do
        {
          space2[loc2++] = ch2;
          pos2++;

          if (pos2 >= length2)
            break;
          ch2 = version2[pos2];
        } while (char.IsDigit(ch2) == char.IsDigit(space2[0]));

        string str1 = new string(space1);
        string str2 = new string(space2);

        int result;

        // Two digit runs are compared as numbers, so "100" beats "70". A mixed or non-digit pair
        // falls back to ordinal string comparison.
        if (char.IsDigit(space1[0]) && char.IsDigit(space2[0]))
        {
          int thisNumericChunk = int.Parse(str1);
          int thatNumericChunk = int.Parse(str2);
          result = thisNumericChunk.CompareTo(thatNumericChunk);
        }
        else
        {
          result = str1.CompareTo(str2);
        }

        if (result != 0)
          return result;
      }
      // When every compared run is equal, the longer string is greater: "3.70.1" against "3.70"
      // gives 6 - 4 = 2.
      return length1 - length2;
    }

  }
}
