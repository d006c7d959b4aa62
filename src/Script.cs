/*
 * A list of Instructions read by ReadScript (int16 count, then one string per instruction,
 * "command word word ..." split on single spaces). Run runs them in order and returns the
 * script's result: the value of the first return instruction, or 0. m_box is the owning Box, or null.
 */
using System.Collections.Generic;

public class Script
{
	public Box m_box;
	public List<Instruction> m_instructions = new List<Instruction>();

	public void ReadScript(Asset asset)
	{
		int count = asset.ReadDataInt16();
		for (int i = 0; i < count; i++)
		{
			string[] words = asset.ReadDataString().Split(' ');
			Instruction instruction = new Instruction();
			instruction.command = words[0];
			instruction.words = words[1..];
			this.m_instructions.Add(instruction);
		}
	}

	public int Run()
	{
		for (int i = 0; i < this.m_instructions.Count; i++)
		{
			int result = this.m_instructions[i].Run();
			if (this.m_instructions[i].command == "return")
			{
				return result;
			}
		}
		return 0;
	}
}
