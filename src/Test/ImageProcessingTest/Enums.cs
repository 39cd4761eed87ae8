/*
 * Declares the shared enums for result codes, edge handling and pixel depth. Each is int-backed
 * with implicit values counted from zero in declaration order, so any code that stores or compares
 * them as integers depends on member order.
 */
namespace ImageProcessingTest
{
    /// <summary>
    /// Members run from 0 to 11, the same numbers that IdsByName assigns, so inserting or
    /// reordering a member shifts every later code.
    /// </summary>
    internal enum IS_RET : int
    {
        IS_RET_OK,                      //成功
        IS_RET_ERR_OUTOFMEMORY,         //内存不足
        IS_RET_ERR_STACKOVERFLOW,       //堆栈溢出
        IS_RET_ERR_NULLREFERENCE,       //空引用异常
        IS_RET_ERR_ARGUMENTOUTOFRANGE,  //参数超出限制
        IS_RET_ERR_PARAMISMATCH,        //参数不匹配
        IS_RET_ERR_DIVIDEBYZERO,        //除数为0
        IS_RET_ERR_INDEXOUTOFRANGE,     //索引时超出范围
        IS_RET_ERR_NOTSUPPORTED,        //不支持的操作
        IS_RET_ERR_OVERFLOW,            //支持的溢出
        IS_RET_ERR_FILENOTFOUND,        //没有找到文件
        IS_RET_ERR_UNKNOWN              //未知的异常
    }

    internal enum EdgeMode : int
    {
        Tile,                           //以图像相反侧相接的方式
        Smear                           //直接复制最靠近但不属于图像的像素
    }

    internal enum IS_DEPTH
    {
        IS_DEPTH_8U,                    //8位无符号整数
        IS_DEPTH_8S,                    //8位符号整数
        IS_DEPTH_16S,                   //16位有符号整数
        IS_DEPTH_32S,                   //32位符号整数
        IS_DEPTH_32F,                   //32位单精度浮点数
        IS_DEPTH_64F                    //64位双精度浮点数
    }
}
