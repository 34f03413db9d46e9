/*
 * Exception type adding nothing to Exception, told apart only by its type.
 */
using System;

public class MaxLimitReachedException : Exception{}
