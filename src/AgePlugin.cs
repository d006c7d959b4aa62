/*
 * Turns a plugin command string into an Instruction and runs it with Run; unknown first words
 * return false.
 */
using System;

public static class AgePlugin
{
	public static bool Callback(string param)
	{
        // Words are split on single spaces; playAmbientNoise requires a second word, since
        // arguments[1] is read unconditionally.
        string[] arguments = param.Split(' ');
        if (arguments[0] == "playAmbientNoise")
        {
            Instruction instruction = new Instruction();
            instruction.words = new string[2];
            instruction.command = "playAmbientNoise";
            instruction.words[0] = arguments[1];
            // An absent third word becomes "100", e.g. "playAmbientNoise rain" gives rain and 100.
            instruction.words[1] = arguments.Length == 3 ? arguments[2] : "100";
            instruction.Run();
        }
        else if (arguments[0] == "stopAmbientNoise")
        {
            Instruction instruction = new Instruction();
            instruction.words = new string[1];
            instruction.command = "stopAmbientNoise";
            instruction.words[0] = arguments.Length == 2 ? arguments[1] : "0";
            instruction.Run();
        }
        else
        {
            return false;
        }
        return true;
	}
}
