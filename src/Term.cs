public class Term {
    public string[] texts;
    /// <summary>
    /// Index of the '|'-separated part to show; out of range, the whole resolved text is returned.
    /// </summary>
    public int m_sub;

    public Term() {
        // Sized to the number of languages; entries stay null until assigned, and GetText treats
        // null as empty.
        this.texts = new string[G.gameReference.languages.Length];
    }
    public string GetText() {
        string text = this.texts[G.gameReference.textLanguage];
        if (text == null || text == string.Empty) {
            return string.Empty;
        }
        int num = 0;
        // Unknown names are left in place and the scan resumes after the closing brace; an
        // unmatched '{' ends the pass.
        while (num <= text.Length && (num = text.IndexOf('{', num)) != -1) {
            int num2 = text.IndexOf('}', num);
            if (num2 == -1) {
                break;
            }
            Variable variable = G.gameReference.FindVariable(text.Substring(num + 1, num2 - num - 1));
            if (variable == null) {
                num = num2 + 1;
            } else {
                text = text.Substring(0, num) + variable.value + text.Substring(num2 + 1);
                // Skipping past the inserted value keeps braces inside it from being expanded,
                // e.g. "Hi {name}!" with value "Ann" gives "Hi Ann!".
                num += variable.value.Length;
            }
        }
        num = 0;
        while (num <= text.Length && (num = text.IndexOf('[', num)) != -1) {
            int num3 = text.IndexOf(']', num);
            if (num3 == -1) {
                break;
            }
            Obj obj = G.gameReference.FindObject(text.Substring(num + 1, num3 - num - 1));
            if (obj == null) {
                num = num3 + 1;
            } else {
                // The caption is a Term resolved with its own language entry, placeholders and
                // m_sub.
                string text2 = obj.caption.GetText();
                text = text.Substring(0, num) + text2 + text.Substring(num3 + 1);
                num += text2.Length;
            }
        }
        // For example "a|b|c" with m_sub 1 returns "b".
        string[] array = text.Split(new char[] {
            '|'
        });
        if (this.m_sub < 0 || this.m_sub >= array.Length) {
            return text;
        }
        return array[this.m_sub];
    }
    public string[] GetLines() {
        string text = this.GetText();
        // The '|' selection is applied again to GetText's result, and taken only when m_sub is in
        // range there.
        string[] parts = text.Split(new char[] {
            '|'
        });
        if (this.m_sub >= 0 && this.m_sub < parts.Length) {
            text = parts[this.m_sub];
        }
        if (text == string.Empty) {
            // Empty text still yields one empty line.
            return new string[] { string.Empty };
        }
        int count = 0;
        for (int i = 0; i < text.Length; i++) {
            if (text[i] == '\u0002') {
                count++;
            }
        }
        if (count == 0) {
            return new string[] { text };
        }
        string[] lines = new string[count + 1];
        int start = 0;
        int pos = 0;
        int line = 0;
        while ((pos = text.IndexOf('\u0002', pos)) != -1) {
            lines[line] = text.Substring(start, pos - start);
            pos++;
            start = pos;
            line++;
        }
        lines[line] = text.Substring(start);
        return lines;
    }
}
