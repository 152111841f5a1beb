SELECT [{1}] FROM [{0}]
