using System;

static class Program
{
    static void Main()
    {
    }
}
