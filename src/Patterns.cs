/// <summary>
/// The pay lines over the 3 by 5 reel grid. Each step is a [row, column] pair, row 0 at the top.
/// </summary>
public static class Patterns
{
	public static int[][][] Pat5 = new int[][][]
	{
		new int[][] { new int[] {1,0}, new int[] {1,1}, new int[] {1,2}, new int[] {1,3}, new int[] {1,4} },
		new int[][] { new int[] {0,0}, new int[] {0,1}, new int[] {0,2}, new int[] {0,3}, new int[] {0,4} },
		new int[][] { new int[] {2,0}, new int[] {2,1}, new int[] {2,2}, new int[] {2,3}, new int[] {2,4} },
		new int[][] { new int[] {0,0}, new int[] {1,1}, new int[] {2,2}, new int[] {1,3}, new int[] {0,4} },
		new int[][] { new int[] {2,0}, new int[] {1,1}, new int[] {0,2}, new int[] {1,3}, new int[] {2,4} },
		new int[][] { new int[] {0,0}, new int[] {0,1}, new int[] {1,2}, new int[] {2,3}, new int[] {2,4} },
		new int[][] { new int[] {2,0}, new int[] {2,1}, new int[] {1,2}, new int[] {0,3}, new int[] {0,4} },
		new int[][] { new int[] {1,0}, new int[] {0,1}, new int[] {0,2}, new int[] {0,3}, new int[] {1,4} },
		new int[][] { new int[] {1,0}, new int[] {2,1}, new int[] {2,2}, new int[] {2,3}, new int[] {1,4} },
	};
}
