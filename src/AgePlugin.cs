/*
 * Turns a plugin command string into an Instruction and runs it with __301; unknown first words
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
            instruction.extraArrNames = new string[2];
            instruction._561 = "playAmbientNoise";
            instruction.extraArrNames[0] = arguments[1];
            // An absent third word becomes "100", e.g. "playAmbientNoise rain" gives rain and 100.
            instruction.extraArrNames[1] = arguments.Length == 3 ? arguments[2] : "100";
            instruction.__301();
        }
        else if (arguments[0] == "stopAmbientNoise")
        {
            Instruction instruction = new Instruction();
            instruction.extraArrNames = new string[1];
            instruction._561 = "stopAmbientNoise";
            instruction.extraArrNames[0] = arguments.Length == 2 ? arguments[1] : "0";
            instruction.__301();
        }
        else
        {
            return false;
        }
        return true;
	}
}
