public delegate O TransformerFunc<I, O>(I input);
