/*
 * A list of Instructions read by ReadScript (int16 count, then one string per instruction,
 * "command word word ..." split on single spaces). __301 runs them in order and returns the
 * script's result: the value of the first return instruction, or 0. _10 is the owning Box, or null.
 */
using System.Collections.Generic;

public class Script
{
	public Box _10;
	public List<Instruction> m_instructions = new List<Instruction>();

	public void paoReadScript(Asset asset)
	{
		int count = asset.ReadDataInt16();
		for (int i = 0; i < count; i++)
		{
			string[] words = asset.ReadDataString().Split(' ');
			Instruction instruction = new Instruction();
			instruction._561 = words[0];
			instruction.extraArrNames = words[1..];
			this.m_instructions.Add(instruction);
		}
	}

	public int __301()
	{
		for (int i = 0; i < this.m_instructions.Count; i++)
		{
			int result = this.m_instructions[i].__301();
			if (this.m_instructions[i]._561 == "return")
			{
				return result;
			}
		}
		return 0;
	}
}
