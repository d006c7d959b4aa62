/*
 * One script command: command is the command and words its words. Run runs it and returns
 * its result, which is the value of a return command and 0 for every other one. Object, scene,
 * goal and dialog words are the content's identifiers; goals and scene objects are looked up in
 * the current scene. An unknown command only writes an error.
 */
using System.Globalization;

public class Instruction
{
	public string command;
	/// <summary>
	/// The arguments that follow the command. Each case reads fixed positions in this array, so a
	/// case given too few words throws IndexOutOfRangeException.
	/// </summary>
	public string[] words;

	/// <summary>
	/// Returns the parsed value for "return" and 0 for every other command. Script.Run stops at its
	/// first return instruction and passes that value on.
	/// </summary>
	public int Run()
	{
		Game game = G.gameReference;
		Scene scene = game.GetCurrentScene();
		string[] words = this.words;
		switch (this.command)
		{
		case "playAmbientNoise":
			// The second word is a percentage of volume, so "50" becomes 0.5f.
			game.PlayAmbientNoise(words[0], Number(words[1]) / 100f);
			break;
		case "stopAmbientNoise":
			game.StopAmbientNoise(Number(words[0]));
			break;
		case "goToScene":
			game.GoToScene(words[0], false, false);
			break;
		case "setPlayer":
			// Sets currentObject only on the first player whose identifier matches, then activates
			// that identifier. If no player matches, only SetActivePlayer runs.
			for (int i = 0; i < game.playerArray.Length; i++)
			{
				if (G.Compare(game.playerArray[i].identifier, words[0]) == 0)
				{
					game.playerArray[i].currentObject = game.FindObject(words[1]);
					break;
				}
			}
			game.SetActivePlayer(words[0]);
			break;
		case "addItem":
			game.getActivePlayer().AddItem(game.FindObject(words[0]));
			break;
		case "removeItem":
			game.getActivePlayer().RemoveItem(game.FindObject(words[0]));
			break;
		case "showObject":
			game.SetObjectVisible(string.Empty, words[0], true);
			break;
		case "hideObject":
			game.SetObjectVisible(string.Empty, words[0], false);
			break;
		case "startDialog":
			// The sentence number is optional and defaults to 0.
			game.StartDialog(words[0], words.Length > 1 ? int.Parse(words[1]) : 0);
			break;
		case "success":
			game.scenario.Succeed(int.Parse(words[0]));
			break;
		case "startGoal":
			// The optional second word is passed to Start, or string.Empty when it is absent.
			scene.FindGoal(words[0]).Start(words.Length > 1 ? words[1] : string.Empty);
			break;
		case "stopGoal":
			scene.FindGoal(words[0]).Stop();
			break;
		case "nextGoal":
			scene.FindGoal(words[0]).Next();
			break;
		case "previousGoal":
			scene.FindGoal(words[0]).Previous();
			break;
		case "setGoal":
			scene.FindGoal(words[0]).SetState(int.Parse(words[1]));
			break;
		case "delay":
			// The word order is name then amount: "delay open 2.5" queues an EVENT Delay with 2.5
			// and "open".
			scene.m_delays.Add(new Delay(Delay.EVENT, Number(words[1]), words[0]));
			break;
		case "delayGoal":
		{
			Delay delay = new Delay(Delay.GOAL, Number(words[1]), words[0]);
			// Needs four words: goal name, amount, from-state and to-state.
			delay.fromState = int.Parse(words[2]);
			delay.toState = int.Parse(words[3]);
			scene.m_delays.Add(delay);
			break;
		}
		case "setVariable":
		{
			// An unknown name creates the variable and appends it to game.variableList. The value
			// is stored as the raw string.
			Variable variable = game.FindVariable(words[0]);
			if (variable == null)
			{
				variable = new Variable();
				variable.name = words[0];
				game.variableList.Add(variable);
			}
			variable.value = words[1];
			break;
		}
		case "setCaption":
			game.FindObject(words[0]).caption.m_sub = int.Parse(words[1]);
			break;
		case "playSound":
			for (int i = 0; i < game.soundArray.Length; i++)
			{
				if (G.Compare(game.soundArray[i].name, words[0]) == 0)
				{
					game.soundArray[i].Play(1f);
					break;
				}
			}
			break;
		case "playSong":
			game.doPlaySong(words[0], 1f);
			break;
		case "stopSong":
			game.doStopSong();
			break;
		case "walk":
		{
			SceneObj walker = scene.FindSceneObj(words[0]);
			Message message = null;
			// A fourth word builds an arrival Message of type 7 (post) in state 1 (walking) that
			// carries that word. Without it the walker gets null.
			if (words.Length > 3)
			{
				message = new Message();
				message.m_type = 7;
				message.m_state = 1;
				message.m_sceneObj = walker;
				message.m_post = words[3];
			}
			walker.WalkTo(int.Parse(words[1]), int.Parse(words[2]), message, false);
			break;
		}
		case "playAnim":
		{
			SceneObj actor = scene.FindSceneObj(words[0]);
			actor.PlayAnim(words[1]);
			// The "goal" tag needs four words and "dialog" needs five. Any other tag, or too few
			// words, leaves the anim with no goal or dialog link.
			if (words.Length > 3 && words[2] == "goal")
			{
				actor.m_animGoal = scene.FindGoal(words[3]);
			}
			else if (words.Length > 4 && words[2] == "dialog")
			{
				actor.m_animDialog = words[3];
				actor.m_animSentence = int.Parse(words[4]);
			}
			break;
		}
		case "follow":
		{
			SceneObj follower = scene.FindSceneObj(words[0]);
			follower.m_leader = scene.FindSceneObj(words[1]);
			follower.m_followOffsetX = int.Parse(words[2]);
			follower.m_followOffsetY = int.Parse(words[3]);
			break;
		}
		case "startPath":
		{
			SceneObj walker = scene.FindSceneObj(words[0]);
			walker.m_spotPathIndex = int.Parse(words[1]);
			walker.m_spotPathRunning = true;
			break;
		}
		case "stopPath":
			scene.FindSceneObj(words[0]).m_spotPathRunning = false;
			break;
		case "fadeMask":
		{
			int index = int.Parse(words[0]);
			// Any word other than "in" fades out, with direction -1. Elapsed time restarts at 0,
			// and only a fade in shows the layer at once.
			bool fadeIn = words[1] == "in";
			scene.m_maskFadeDirections[index] = fadeIn ? 1f : -1f;
			scene.m_maskFadeElapsed[index] = 0f;
			scene.m_maskFadeDurations[index] = Number(words[2]);
			if (fadeIn)
			{
				scene.m_maskLayers[index].SetVisible(true);
			}
			break;
		}
		case "return":
			// Leaves Run at this point, so the trailing return 0 is skipped.
			return int.Parse(words[0]);
		default:
			G.WriteOutError("Unknown script command: " + this.command);
			break;
		}
		return 0;
	}

	/// <summary>
	/// Uses the invariant culture, so "0.5" reads as one half whatever the system locale.
	/// </summary>
	private static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}
}
