namespace letters.Scripts.TasksManagers
{
    /// <summary>
    /// A letter in both cases; its value is the lower-case letter, since callers cast it to char.
    /// </summary>
    public enum LettersPair
    {
        Aa = 'a', Bb, Cc, Dd, Ee, Ff, Gg, Hh, Ii, Jj, Kk, Ll, Mm,
        Nn, Oo, Pp, Qq, Rr, Ss, Tt, Uu, Vv, Ww, Xx, Yy, Zz
    }
}
