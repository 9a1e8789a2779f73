/*
 * Plain data holder whose only content is a public list of Ways.
 */
using System.Collections.Generic;

public class Levels
{
    public List<Ways> ways;
}
