internal static class ArrayEquality {
    public static bool ArraysEqual(int[] first, int[] second) {
        // The same reference, including both null, counts as equal, and a single null does not.
        if (first == second)
            return true;
        if (first == null || second == null)
            return false;
        if (first.Length != second.Length)
            return false;
        for (int i = 0; i < first.Length; i++) {
            if (first[i] != second[i])
                return false;
        }
        return true;
    }
}
