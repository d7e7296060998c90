internal static class ArrayHelper<T, TKey>
{
    // The first item the handler accepts, or default when none does.
    public static T Find(T[] array, FindHandler<T> handler)
    {
        if (array == null || handler == null)
        {
            return default(T);
        }
        for (int i = 0; i < array.Length; i++)
        {
            if (handler(array[i]))
            {
                return array[i];
            }
        }
        return default(T);
    }
}
