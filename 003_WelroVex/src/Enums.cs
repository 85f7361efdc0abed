namespace WelroVex
{
    /// <summary>自定义信息区的对齐方式。</summary>
    public enum Align { Left, Right }

    /// <summary>编辑框的阴影。</summary>
    public enum type_FrameShadow { 关闭阴影, 打开阴影 }

    /// <summary>上传后是否随机命名文件。</summary>
    public enum type_Ran { No, Yes }

    /// <summary>单文件或多文件上传。</summary>
    public enum type_Mode { One, More }
}
