/*
 * Registers itself as the game data's extension object and installs a save/load handler when
 * constructed, then answers module lookups by handing out one shared call processor for the "cpm"
 * module only. That processor sends every method whose name starts with "notifications." to the
 * notifications extension and throws NotImplementedException for anything else, including Get and
 * Set. Shotcuts gives the other classes a short path to the singleton game data.
 */
using System;
using System.Collections.Generic;
using System.Security.Policy;
using RalveTra;
using GameCommons;
using GuiCommons.Types;

namespace CCHENotifications {
	public class BrileDexHandlerExtention : ICCupHandlerExtention, IExtensionData {

		CPMCallProcessor _moduleProcessor = new CPMCallProcessor();
		GameData.AllGameData _gamedata = new GameData.AllGameData();

		public GameData.AllGameData Gamedata {
			get { return _gamedata; }
			set { _gamedata = value; }
		}

		public BrileDexHandlerExtention() {
			// Constructing an instance overwrites the singleton's ExtensionData and GameDataOps2,
			// so the most recently built instance is the one the game data holds.
			GameData.Singleton.Instance.GameData.ExtensionData = this;
			GameData.Singleton.Instance.GameData.GameDataOps2 = new GameDataOps.SaveAndLoad2();
		}

		public void Deserialize(string data) {
		}

		public ICCupCallProcessor GetProcessor(string module) {
			// Any module name other than exactly "cpm" yields null, so callers must check the
			// result before using it.
			if(!HandlesModule(module))
				return null;
			return _moduleProcessor;
		}

		public bool HandlesModule(string module) {
			return module == "cpm";
		}

		public string Serialize() {
			return string.Empty;
		}

		public void Init() {
		}

	}



	public class CPMCallProcessor : ICCupCallProcessor {
		public VariableValue Get(string name, System.Threading.CancellationToken ct, string threadId) {
			throw new NotImplementedException();
		}

		public VariableValue Process(string signature, string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId) {
			if(method.StartsWith("notifications."))
				return Extensions.Notifications.Process(method, parameters, ct, threadId);

			throw new NotImplementedException();
		}

		public VariableValue Set(string name, VariableValue value, System.Threading.CancellationToken ct, string threadId) {
			throw new NotImplementedException();
		}
	}


	class Shotcuts {
		public static GameData.AllGameData BaseGameData {
			get { return GameData.Singleton.Instance.GameData; }
		}
	}
}
